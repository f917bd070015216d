using Microsoft.AspNetCore.Components;

namespace Braledor.UIKit.Components;

/// <summary>
/// One step of a StepSet: its title, its content, and the error count shown beside the title
/// (0 shows none). The count is read on every render, so it follows the caller's state.
/// </summary>
public record Step(string Title, RenderFragment Content, Func<int>? ErrorCount = null);
