// Stand-in for the outside package BlazorModals: the CSS class and the data base class that the modals use.
namespace BlazorModals.Constantes
{
    public static class ModalClasses
    {
        public const string MediumModal = "modal-medium";
    }
}

namespace BlazorModals.Models
{
    public class BasicModalData
    {
        public string Title { get; set; }
        public bool CloseOnClickOutside { get; set; }
    }
}
