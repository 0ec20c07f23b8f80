/*
 * Modal that shows error data inside the shared modal layout and lets a caller await its closing.
 * The layout's cancel action runs _onclickOk, which sets Result, hides the modal and cancels
 * _resultCancelation to end the wait in AwaitResult. ResetResult must run before awaiting again.
 */
using ErrorHandler.Blazor.Composants;
using BlazorModals.Layouts;
using Ishtar.Modals.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BlazorModals.Constantes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ErrorHandler.Blazor.Modals;
public class CustomErrorModal : AbstractResultBaseModal<bool, CustomErrorModalData>
{
    #region Parameters  
    [Parameter] public string HeaderClass { get; set; } = "header-modal";
    [Parameter] public string BodyClass { get; set; } = "body-modal";
    [Parameter] public string FooterClass { get; set; } = "footer-modal";

    /// <summary>
    /// Stored on Context rather than in the component, so it reads and writes the modal data
    /// directly.
    /// </summary>
    [Parameter]
    public bool CloseOnClickOutside {
        get => Context.CloseOnClickOutside;
        set => Context.CloseOnClickOutside = value;
    }
    #endregion

    private async void _onclickOk()
    {
        // Result is set before cancelling, so the awaiter released by the cancel returns true.
        this.Result = true;
        await base.Hide();
        await _resultCancelation.CancelAsync();
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Compared before the base call applies the new values; afterwards IsShown would already
        // match and the change would go unnoticed.
        var isShownUpdated = parameters.TryGetValue<bool>(nameof(IsShown), out var value)
                            && value != IsShown;
        await base.SetParametersAsync(parameters);
        if (isShownUpdated)
        {
            await base.Update();
        }
    }

    [Parameter]
    public override string Class { get; set; } = ModalClasses.MediumModal;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered until modal data has been supplied.
        if (Context is null) { return; }
        builder.OpenComponent<BaseModalLayout>(0);
        builder.AddComponentParameter(1, "Title", Context.Title);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "HeaderClass", HeaderClass);
        builder.AddComponentParameter(4, "BodyClass", BodyClass);
        builder.AddComponentParameter(5, "FooterClass", FooterClass);
        // Closing through the layout's cancel action reports true as the result.
        builder.AddComponentParameter(6, "OnClickAnnuler", new Action(_onclickOk));
        builder.AddComponentParameter(7, "ReadOnly", true);
        builder.AddComponentParameter(8, "FermerBtnText", "Fermer");
        builder.AddAttribute(9, "ChildContent", new RenderFragment(childBuilder =>
        {
            childBuilder.OpenComponent<CustomErrorComposant>(10);
            childBuilder.AddComponentParameter(11, "CustomErrorData", Context.CustomErrorData);
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #region IResultModal

    public bool ResultAvailable { get; internal set; } = false;

    public bool Result { get; internal set; } = false;

    private CancellationTokenSource _resultCancelation = new CancellationTokenSource();

    public override async Task<bool> AwaitResult(
        CancellationToken? cancellationToken = default
    )
    {
        // Each pass waits up to fifteen minutes; a delay that ends without cancellation just
        // starts another pass.
        while (!ResultAvailable)
        {
            try
            {
                if (cancellationToken.HasValue)
                {
                    _ = Task.Run(async () =>
                    {
                        while (!cancellationToken.Value.IsCancellationRequested && !this.ResultAvailable)
                        {
                            await Task.Delay(TimeSpan.FromMinutes(15), cancellationToken.Value);
                        }

                        throw new TaskCanceledException();
                    });
                }
                // Either the OK click or the caller's token cancels this wait.
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(this._resultCancelation.Token, cancellationToken ?? CancellationToken.None);
                await Task.Delay(TimeSpan.FromMinutes(15), linked.Token);
            }
            catch (TaskCanceledException)
            {
                // A caller cancellation also lands here, so the method then returns the current
                // Result, false unless OK was clicked.
                this.ResultAvailable = true;
            }
        }

        // Disposed here, so ResetResult must create a new source before the next wait.
        this._resultCancelation.Dispose();
        return Result;
    }

    /// <summary>
    /// Returns the modal to its unanswered state so it can be awaited again.
    /// </summary>
    public override async Task ResetResult()
    {
        this.ResultAvailable = false;
        this.Result = false;
        this._resultCancelation = new CancellationTokenSource();
    }
    #endregion
}
