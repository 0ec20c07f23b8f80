/*
 * Modal data that adds the error payload to the basic modal fields.
 */
using BlazorModals.Models;
using ErrorHandler.Abstractions;

namespace ErrorHandler.Blazor.Modals;

public class CustomErrorModalData: BasicModalData
{
    public CustomErrorData CustomErrorData { get; set; }
}
