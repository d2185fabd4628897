using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class SelectWorkerDialogComp : BaseDialog<Worker>
{
	private string key = null;
	/// <summary>
	/// Nested lists: each inner list holds one page of workers, so paging indexes the outer list.
	/// </summary>
	private List<List<Worker>> pageWorkers;

	[Parameter] public int WorkerType { get; set; }

	[Parameter] public Worker SelectedWorker { get; set; }

	[Parameter] public EventCallback<Worker> SelectedWorkerChanged { get; set; }
}
