/*
 * Exposes a settable Prism region manager on any implementing element.
 */
using System.Windows;
using Microsoft.Practices.Prism.Regions;

namespace CalviVel.Controls
{
    public interface IElementWithRegionManager
    {
        IRegionManager RegionManager { get; set; }
    }
}
