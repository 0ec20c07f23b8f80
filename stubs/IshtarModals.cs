// Stand-in for the outside package Ishtar.Modals: the result-modal contract, its base component and the modal service's contract.
using System.Threading;
using System.Threading.Tasks;
using Ishtar.Modals.Abstractions.Results;
using Microsoft.AspNetCore.Components;

namespace Ishtar.Modals.Abstractions.Results
{
    public interface IResultModal<TResult>
    {
        Task<TResult> AwaitResult(CancellationToken? cancellationToken = default);
        Task ResetResult();
    }
}

namespace Ishtar.Modals.Abstractions.Interfaces
{
    public interface IModalService
    {
        Task<TResult> ShowModalAndAwaitResult<TModal, TResult, TData>(TData data)
            where TModal : IComponent, IResultModal<TResult>;
    }
}

namespace Ishtar.Modals.Base
{
    public abstract class AbstractResultBaseModal<TResult, TData> : ComponentBase, IResultModal<TResult>
    {
        [Parameter] public TData Context { get; set; }
        [Parameter] public bool IsShown { get; set; }
        public virtual string Class { get; set; }

        protected Task Hide()
        {
            IsShown = false;
            return Update();
        }

        protected Task Update() => InvokeAsync(StateHasChanged);

        public abstract Task<TResult> AwaitResult(CancellationToken? cancellationToken = default);
        public abstract Task ResetResult();
    }
}
