/*
 * Writes actions and variable values to the shared log, and brackets a method's work with begin
 * and end debug entries through a disposable scope.
 */
namespace CalviVel.Utility
{
    using System;
    using System.Runtime.CompilerServices;

    public static class ActionLog
    {
        public static void Log(string action)
        {
            LogFactory.Log.Info(action);
        }

        public static void LogVariable(string variable)
        {
            LogFactory.Log.Debug(variable);
        }

        /// <summary>Logs the calling member's start now and its end when the scope is disposed.</summary>
        public static IDisposable CreateLogger([CallerMemberName] string member = "")
        {
            // The compiler fills member with the caller's name, so a using block around a method
            // body logs begin on entry and end when the block exits, even when it exits by an
            // exception.
            LogFactory.Log.Debug("begin " + member);
            return new Scope(member);
        }

        private sealed class Scope : IDisposable
        {
            private readonly string member;

            public Scope(string member)
            {
                this.member = member;
            }

            public void Dispose()
            {
                LogFactory.Log.Debug("end " + this.member);
            }
        }
    }
}
