/*
 * Empty class whose Execute method contains no logic.
 */
#pragma warning disable 1591

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
