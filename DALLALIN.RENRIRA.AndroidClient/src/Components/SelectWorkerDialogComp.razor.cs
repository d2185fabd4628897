/*
 * A paged worker picker dialog. Search takes the worker list for WorkerType from the business
 * cache, filters it by key and splits it into pages. Select records a choice and reports it, and
 * Submit closes with the chosen worker. The static Show opens the dialog with the type and the
 * current selection as parameters.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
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

	/// <summary>
	/// 每页人数
	/// </summary>
	private const int PageSize = 12;

	private int pageIndex;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		Search();
	}

	/// <summary>
	/// 按工号或姓名查找，分页：WorkerType 1 营业员，2 收银员，其他为全部员工
	/// </summary>
	private void Search()
	{
		var cache = BusinessDataCache.Cache;
		var workers = WorkerType switch
		{
			1 => cache.GetAllSales(),
			2 => cache.GetAllCashier(),
			_ => cache.Workers ?? new List<Worker>(),
		};
		// A null or empty key keeps every worker; otherwise the key must appear in the number or
		// the name. Chunk then cuts pages of 12, so 30 matches give pages of 12, 12 and 6, and no
		// matches give an empty list.
		pageWorkers = workers.Where(x => string.IsNullOrEmpty(key) || (x.No?.Contains(key) ?? false) || (x.Name?.Contains(key) ?? false))
			.Chunk(PageSize).Select(x => x.ToList()).ToList();
		// Paging goes back to the first page after every search.
		pageIndex = 0;
	}

	private async Task Select(Worker worker)
	{
		SelectedWorker = worker;
		await SelectedWorkerChanged.InvokeAsync(worker);
	}

	/// <summary>
	/// 打开选员工弹窗；取消时仍是原来选的员工
	/// </summary>
	public static async Task<Worker> Show(AlertDialog alertDialog, string title, int workerType, Worker selected)
	{
		return await alertDialog.ShowDialog<SelectWorkerDialogComp, Worker>(new DialogCompOption
		{
			Title = title,
			ComponentParamters = new Dictionary<string, object> { { nameof(WorkerType), workerType }, { nameof(SelectedWorker), selected } }
		}) ?? selected;
	}

	/// <summary>
	/// 交回选中的员工
	/// </summary>
	public override Task Submit()
	{
		return Close(SelectedWorker);
	}
}
