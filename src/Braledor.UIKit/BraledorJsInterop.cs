namespace Braledor.UIKit;

/// <summary>
/// The kit's JavaScript bridge, registered per scope by the host; no component calls into script
/// yet, so it holds no members.
/// </summary>
public class BraledorJsInterop
{
}
