// Stand-in for the outside package Ishtar.Modals (its host part): the modal service and the container that a page places once.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ishtar.Modals.Abstractions.Interfaces;
using Ishtar.Modals.Abstractions.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ishtar.Modals
{
    public class ModalService : IModalService
    {
        internal ModalContainer Container { get; set; }

        public async Task<TResult> ShowModalAndAwaitResult<TModal, TResult, TData>(TData data)
            where TModal : IComponent, IResultModal<TResult>
        {
            var shown = new TaskCompletionSource<object>();
            await Container.Show(typeof(TModal), data, shown);
            var result = await ((TModal)await shown.Task).AwaitResult();
            await Container.Remove(shown);
            return result;
        }
    }

    public class ModalContainer : ComponentBase
    {
        private readonly List<(Type Type, object Data, TaskCompletionSource<object> Shown)> _modals = new();

        [Inject] private IModalService Service { get; set; }

        protected override void OnInitialized() => ((ModalService)Service).Container = this;

        internal Task Show(Type type, object data, TaskCompletionSource<object> shown) =>
            InvokeAsync(() => { _modals.Add((type, data, shown)); StateHasChanged(); });

        internal Task Remove(TaskCompletionSource<object> shown) =>
            InvokeAsync(() => { _modals.RemoveAll(modal => modal.Shown == shown); StateHasChanged(); });

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            foreach (var modal in _modals)
            {
                builder.OpenComponent(0, modal.Type);
                builder.SetKey(modal.Shown);
                builder.AddComponentParameter(1, "Context", modal.Data);
                builder.AddComponentParameter(2, "IsShown", true);
                builder.AddComponentReferenceCapture(3, instance => modal.Shown.TrySetResult(instance));
                builder.CloseComponent();
            }
        }
    }
}
