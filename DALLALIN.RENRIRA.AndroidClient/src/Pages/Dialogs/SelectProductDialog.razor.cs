/*
 * Holds the state of a product picking dialog: search mode and terms, a category tree, the current
 * and selected product lists, a virtualized list component and an injected data service. Its
 * parameters set the selection mode and give a callback for the chosen products.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs
{
    public class SelectProductDialog : BaseDialog<DialogResult>, IDisposable
    {
        private string? opValue;

        private string searchType = "0";//查询方式
        private List<TreeViewItem<TreeData>> searchCategories = new();
        private string keyword = string.Empty;
        private string searchProperty = string.Empty;
        private string searchValue = string.Empty;

        private List<ProductExt> currentSelectedItems = new();
        /// <summary>
        /// Declared with default!, so it is null until assigned, whereas currentSelectedItems
        /// starts empty.
        /// </summary>
        private List<ProductExt> currentItems = default!;
        private Virtualize<ProductExt> virtualizeComponent = default!;

        private TreeData selectedTreeData = null!;

        [Parameter]
        public EventCallback<List<ProductExt>> OnSelectedResult { get; set; }
        [Parameter]
        public bool IsSelectSpecProduct { get; set; }
        [Parameter]
        public bool IsWeightProdct { get; set; }
        [Parameter]
        public bool IsMultipleSelect { get; set; }
        [Inject]
        private BusinessDataService businessDataService { get; set; } = null!;

        /// <summary>
        /// Releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
