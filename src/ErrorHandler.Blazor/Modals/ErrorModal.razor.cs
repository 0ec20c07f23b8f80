/*
 * Defines the error dialog's input data and the modal that waits for the user to acknowledge it.
 * AwaitResult loops on 15-minute delays linked to a private cancellation source. Clicking OK sets
 * Result to true, hides the modal and cancels that source, which ends the wait. ResetResult clears
 * both flags and creates a fresh source; without it, a later AwaitResult returns the previous
 * result at once.
 */
using ErrorHandler.Abstractions;
using ErrorHandler.Blazor.Composants;
using Ishtar.Modals.Abstractions.Results;
using Ishtar.Modals.Base;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading;
using System.Threading.Tasks;
using BlazorModals.Models;
using BlazorModals.Constantes;
using BlazorModals.Layouts;



namespace ErrorHandler.Blazor.Modals
{
    public class ErrorModalData : BasicModalData
    {
        public ErrorData ErrorData { get; set; }
    }


    public partial class ErrorModal : AbstractResultBaseModal<bool, ErrorModalData>
    {
        

        [Parameter]
        public override string Class { get; set; } = ModalClasses.MediumModal;



        [Parameter]
        public string HeaderClass { get; set; } = "header-modal";

        [Parameter]
        public string BodyClass { get; set; } = "body-modal";

        [Parameter]
        public string FooterClass { get; set; } = "footer-modal";

        [Parameter]
        public bool CloseOnClickOutside
        {
            get
            {
                return Context.CloseOnClickOutside;
            }
            set
            {
                Context.CloseOnClickOutside = value;
            }
        }
        /// <summary>
        /// Result is set before the cancel so that the waiting AwaitResult, woken by that cancel,
        /// reads true.
        /// </summary>
        private async void _onclickOk()
        {
            Result = true;
            await Hide();
            await _resultCancelation.CancelAsync();
        }


        private CancellationTokenSource _resultCancelation = new CancellationTokenSource();

        public override async Task SetParametersAsync(ParameterView parameters)
        {

            // This is read before the base call, which assigns IsShown and would leave the old and
            // new values equal. For example, IsShown false with an incoming true triggers one
            // Update.
            bool isShownUpdated = parameters.TryGetValue<bool>(nameof(IsShown), out var isShownValue) &&
             isShownValue != IsShown;

            await base.SetParametersAsync(parameters);
            if (isShownUpdated)
            {
                await Update();
            }
        }

        public bool ResultAvailable { get; internal set; }

        public bool Result { get; internal set; }

        /// <summary>
        /// A delay that ends by timeout just loops again. Cancellation from OK or from the caller's
        /// token marks the result available, so a caller cancel returns false unless OK had already
        /// set true.
        /// </summary>
        public override async Task<bool> AwaitResult(CancellationToken? cancellationToken = null)
        {
            while (!ResultAvailable)
            {
                try
                {
                    if (cancellationToken.HasValue)
                    {
                        _ = Task.Run(async () =>
                        {
                            while (!cancellationToken.Value.IsCancellationRequested && !ResultAvailable)
                            {
                                await Task.Delay(TimeSpan.FromMinutes(15), cancellationToken.Value);
                            }
                            throw new TaskCanceledException();
                        });
                    }

                    using var linked = CancellationTokenSource.CreateLinkedTokenSource(_resultCancelation.Token, cancellationToken ?? CancellationToken.None);
                    await Task.Delay(TimeSpan.FromMinutes(15), linked.Token);

                }
                catch (TaskCanceledException)
                {
                    ResultAvailable = true;
                }
            }
            _resultCancelation.Dispose();
            return Result;
        }

        public override async Task ResetResult()
        {
            ResultAvailable = false;
            Result = false;
            // The previous source may already be cancelled or disposed, so later waits need a new
            // one.
            _resultCancelation = new CancellationTokenSource();
        }
    }
}
