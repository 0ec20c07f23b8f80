/*
 * Blazor component that takes the error data to render as its only parameter.
 */
using ErrorHandler.Abstractions;
using Microsoft.AspNetCore.Components;

namespace ErrorHandler.Blazor.Composants;
public partial class CustomErrorComposant: ComponentBase {
    [Parameter]
    public CustomErrorData CustomErrorData { get; set; }
}
