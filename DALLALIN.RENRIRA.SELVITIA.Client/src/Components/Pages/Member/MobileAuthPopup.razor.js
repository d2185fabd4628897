// MobileAuthPopup 的模块：组件带 [ModuleAutoLoader(AutoInvokeInit = false, AutoInvokeDispose = false)]，
// 只要求模块能导入，不调用其中任何函数（输入框聚焦用的是全局的 inputFocus）。
export { };
