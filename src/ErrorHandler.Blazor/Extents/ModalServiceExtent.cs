/*
 * Gives modal services a one-call way to open the error modal, with a default French title, and
 * await its outcome.
 */
using BlazorModals.Constantes;
using ErrorHandler.Blazor.Modals;
using ErrorHandler.Abstractions;
using Ishtar.Modals.Abstractions.Interfaces;
using System.Threading.Tasks;

namespace ErrorHandler.Blazor.Extents
{
    public static class ModalServiceExtent
    {
        public static Task ShowError(this IModalService service, ErrorData errorData, string title = "Une erreur est survenue")
        {
            // Wraps the title and error into ErrorModalData, the data type ErrorModal is declared
            // with.
            return service.ShowModalAndAwaitResult<ErrorModal, bool, ErrorModalData>(new ErrorModalData()
            {
                Title = title,
                ErrorData = errorData
            });
        }
    }
}
