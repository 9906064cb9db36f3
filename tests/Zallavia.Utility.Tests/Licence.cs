using System;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test behind the libraries' licence check: no key is made, the test sets the check's own flag for its
/// run and clears it after.
/// </summary>
static class Licence
{
    static readonly FieldInfo registered = typeof(Zallavia.Data.Register).GetField("registered", BindingFlags.NonPublic | BindingFlags.Static);

    public static void Behind(Action test)
    {
        registered.SetValue(null, true);
        try { test(); }
        finally { registered.SetValue(null, false); }
    }
}
