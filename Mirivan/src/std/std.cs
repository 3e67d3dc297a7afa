/*
 * Declares a namespace named std that holds only empty structs. Most are named by one or two
 * letters, nine are named as delegate maps, and cn has an empty nested _Bxty.
 */
namespace std
{
    internal struct z { } internal struct ab { } internal struct ad { } internal struct af { }
    internal struct ah { } internal struct aj { } internal struct al { } internal struct an { }
    /// <summary>
    /// Like the rest, the map structs have no members, so none of them stores entries. Each pairs
    /// by name with a delegate root in Slots.cs, e.g. RelayDelegateMap with RelayDelegateRoot.
    /// </summary>
    internal struct ap { } internal struct ay { } internal struct ReliableMessageDelegateMap { } internal struct RelayDelegateMap { }
    internal struct BigRoomMessageDelegateMap { } internal struct RoomMessageDelegateMap { } internal struct InviteJoinLiveDelegateMap { } internal struct PreviewSnapshotDelegateMap { }
    internal struct SnapshotDelegateMap { } internal struct CustomCommandDelegateMap { } internal struct LoginRoomDelegateMap { } internal struct cm { }
    /// <summary>
    /// _Bxty is reached only as std.cn._Bxty. Being empty, it adds no state to cn.
    /// </summary>
    internal struct cn { internal struct _Bxty { } }
    internal struct cp { } internal struct cr { } internal struct ct { } internal struct cv { }
    internal struct cx { } internal struct cz { } internal struct db { } internal struct dd { }
    internal struct df { } internal struct dg { } internal struct dh { } internal struct dj { }
    internal struct dk { } internal struct dm { } internal struct dn { } internal struct dq { }
    internal struct dr { } internal struct dt { } internal struct du { } internal struct dw { }
    internal struct dx { } internal struct ea { } internal struct ec { } internal struct ed { }
    internal struct eg { } internal struct fa { } internal struct fb { } internal struct fc { }
    internal struct fd { }
}
