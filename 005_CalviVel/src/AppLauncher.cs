using System;
using EmbeddedAssemblies;
using System.Runtime.CompilerServices;

internal sealed class AppLauncher
{
    static AppLauncher()
    {
        EmbeddedAssemblyLoader.Register();
    }

    /// <summary>
    /// The application's entry point.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode()]
    [STAThread()]
    public static void Main()
    {
        //初始化引用域
        EmbeddedAssemblyLoader.Register();
        //初始化应用
        ZenveDex.App.Main();
    }
}
