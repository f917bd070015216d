/*
 * Declares an empty class whose protected Execute method does nothing.
 */
namespace Braledor.Components;

public class _Imports
{
    protected void Execute()
    {
    }
}
