/*
 * Code-behind that receives, from the parent component, the error details for the markup to
 * display.
 */
using ErrorHandler.Abstractions;
using Microsoft.AspNetCore.Components;

namespace ErrorHandler.Blazor.Composants
{
    public partial class ErrorDataInfos
    {
        [Parameter]
        public ErrorData ErrorData { get; set; }
    }
}
