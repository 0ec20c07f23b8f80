/*
 * Tests the error modals and the error display components with bUnit. The first two tests open a
 * modal through the scoped ModalService, with a rendered ModalContainer hosting it, and close it
 * with its button. The third test renders each modal directly and checks that it can be awaited
 * again after a reset, and that a cancelled wait ends with false. The last two tests check that
 * ErrorDataInfos and CustomErrorComposant lay out a handled error and an unhandled one by the same
 * rules.
 */
using AngleSharp.Dom;
using Bunit;
using ErrorHandler.Abstractions;
using ErrorHandler.Blazor.Composants;
using ErrorHandler.Blazor.Extents;
using ErrorHandler.Blazor.Modals;
using Ishtar.Modals;
using Ishtar.Modals.Abstractions.Interfaces;
using Ishtar.Modals.Abstractions.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ErrorHandler.Blazor.Tests;

public class ErrorHandlerTests : BunitContext
{
    /// <summary>
    /// Scoped, so the ModalContainer rendered in a test and the service resolved from Services are
    /// one instance; the container stores itself in that instance's Container when it initializes.
    /// </summary>
    public ErrorHandlerTests() => Services.AddScoped<IModalService, ModalService>();

    [Fact]
    public async Task ShowError_shows_ErrorModal_until_Fermer_is_clicked()
    {
        // The container must be rendered before a modal is shown, since until its OnInitialized
        // runs the service has no container to add the modal to.
        var container = Render<ModalContainer>();
        // The task is kept rather than awaited because it stays pending while the modal is open,
        // which the test then asserts.
        var shown = Services.GetRequiredService<IModalService>().ShowError(new ErrorData { Gere = true, Message = "Fichier introuvable" });

        // The modal is added through InvokeAsync and renders later, so the header is polled until
        // it appears.
        container.WaitForAssertion(() => Assert.Equal("Une erreur est survenue", container.Find("header").TextContent));
        Assert.Equal("Fichier introuvable", container.Find(".contain-message").TextContent);
        Assert.False(shown.IsCompleted);

        container.Find("button").Click();
        await shown.WaitAsync(TimeSpan.FromSeconds(5));
        // Once the result arrives, the service removes the entry from the container, so no dialog
        // is left.
        Assert.Empty(container.FindAll("dialog"));
    }

    [Fact]
    public async Task CustomErrorModal_shows_its_error_and_answers_true_when_closed()
    {
        var container = Render<ModalContainer>();
        // CustomErrorModal implements IResultModal<bool>, so the returned task gives the bool set
        // when the modal is closed.
        var result = Services.GetRequiredService<IModalService>().ShowModalAndAwaitResult<CustomErrorModal, bool, CustomErrorModalData>(
            new CustomErrorModalData { Title = "Import", CustomErrorData = new CustomErrorData { Gere = true, Message = "Fichier vide" } });

        container.WaitForAssertion(() => Assert.Equal("Fichier vide", container.Find(".contain-message").TextContent));
        Assert.Equal("Import", container.Find("header").TextContent);

        container.Find("button").Click();
        Assert.True(await result.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task Both_modals_reset_after_a_result_are_awaited_again_until_closed_or_cancelled()
    {
        // Each modal is rendered alone with IsShown set, with no container or service, so
        // AwaitResult and ResetResult are called on the instance itself.
        await AssertAwaitedAgainAfterReset(Render<ErrorModal>(p => p.Add(c => c.Context, new ErrorModalData { ErrorData = new ErrorData() }).Add(c => c.IsShown, true)), m => m.Result);
        await AssertAwaitedAgainAfterReset(Render<CustomErrorModal>(p => p.Add(c => c.Context, new CustomErrorModalData { CustomErrorData = new CustomErrorData() }).Add(c => c.IsShown, true)), m => m.Result);
    }

    /// <summary>
    /// The selector reads the modal's Result property, so the helper can check that ResetResult
    /// cleared it.
    /// </summary>
    private static async Task AssertAwaitedAgainAfterReset<TModal>(IRenderedComponent<TModal> modal, Func<TModal, bool> result)
        where TModal : IComponent, IResultModal<bool>
    {
        // Two rounds show that a modal still answers after a reset, not only on its first use.
        for (var round = 0; round < 2; round++)
        {
            // The task is taken before the click, so the click completes a wait that is already
            // pending.
            var awaited = modal.Instance.AwaitResult();
            modal.Find("button").Click();
            Assert.True(await awaited.WaitAsync(TimeSpan.FromSeconds(5)));
            await modal.Instance.ResetResult();
            Assert.False(result(modal.Instance));
        }
        // A token cancelled in advance must end the wait with false rather than leave it pending;
        // WaitAsync keeps a hang from stalling the test.
        Assert.False(await modal.Instance.AwaitResult(new CancellationToken(true)).WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void ErrorDataInfos_shows_a_handled_error_as_its_message_else_the_exception_with_its_inner_error()
    {
        // With Gere true, only the message is expected, with no "Error :" label.
        var handled = Render<ErrorDataInfos>(p => p.Add(c => c.ErrorData, new ErrorData { Gere = true, Message = "Réessayez" }));
        // The inner error has no stack trace, so the render must hold exactly one code element,
        // the one for the outer trace.
        var unhandled = Render<ErrorDataInfos>(p => p.Add(c => c.ErrorData, new ErrorData
        {
            ExceptionName = "InvalidOperationException", Message = "Échec", StackTrace = "at A.B()",
            InnerError = new ErrorData { ExceptionName = "FormatException", Message = "Format" }
        }));

        // Find takes the first div of each render and checks both against the same expectations.
        AssertShownByTheRules(handled.Find("div"), unhandled.Find("div"));
    }

    [Fact]
    public void CustomErrorComposant_shows_a_handled_error_as_its_message_else_the_exception_with_its_inner_error()
    {
        var handled = Render<CustomErrorComposant>(p => p.Add(c => c.CustomErrorData, new CustomErrorData { Gere = true, Message = "Réessayez" }));
        var unhandled = Render<CustomErrorComposant>(p => p.Add(c => c.CustomErrorData, new CustomErrorData
        {
            ExceptionName = "InvalidOperationException", Message = "Échec", StackTrace = "at A.B()",
            InnerError = new CustomErrorData { ExceptionName = "FormatException", Message = "Format" }
        }));

        // The rules are the same as for ErrorDataInfos, so the two components must render the same
        // structure for the same data.
        AssertShownByTheRules(handled.Find("div"), unhandled.Find("div"));
    }

    // The handled error shows its message alone; the unhandled one shows its name, message and stack trace,
    // and its inner error (which has no stack trace, so no block of its own) nested in the last details block.
    private static void AssertShownByTheRules(IElement handled, IElement unhandled)
    {
        Assert.Equal("Réessayez", handled.QuerySelector(".contain-message").TextContent);
        Assert.DoesNotContain("Error :", handled.TextContent);

        Assert.Contains("Error : InvalidOperationException", unhandled.TextContent);
        Assert.Contains("Message : Échec", unhandled.TextContent);
        // Assert.Single fails if the inner error, which has no stack trace, renders a code element
        // anyway.
        Assert.Equal("at A.B()", Assert.Single(unhandled.QuerySelectorAll("code")).TextContent);
        var inner = unhandled.QuerySelectorAll("details").Last();
        Assert.Contains("Inner Error :", inner.TextContent);
        Assert.Contains("Error : FormatException", inner.TextContent);
        Assert.Contains("Message : Format", inner.TextContent);
    }
}
