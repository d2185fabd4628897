// InventoryVarianceDetailPage（差异处理单详情）的吸顶搜索栏（BaseModuleComp 按类型名导入）。
// 搜索栏（SearchComp，id = searchId）在分页列表（PagingComp，id = pagingId）里和单据卡片一起滚动；
// 滚过单据卡片后搜索栏贴在列表顶部不动。列表是原生滚动，用 position: sticky 即可，
// init / update（数据加载完后）/ onScroll（PagingComp 回报的滚动位置 {x, y}）都只需确保搜索栏处于吸顶状态。
const pages = new Map();

function pin(pagingId) {
    const ids = pages.get(pagingId);
    if (!ids || !ids.searchId) return;
    const search = document.getElementById(ids.searchId);
    if (!search || search.style.position === 'sticky') return;
    search.style.position = 'sticky';
    search.style.top = '0';
    search.style.zIndex = '1';
    search.style.background = '#fff';
}

export function init(pagingId, searchId) {
    update(pagingId, searchId);
}

export function update(pagingId, searchId) {
    if (!pagingId) return;
    pages.set(pagingId, { searchId });
    pin(pagingId);
}

export function onScroll(pagingId, point) {
    pin(pagingId);
}

export function dispose(pagingId) {
    pages.delete(pagingId);
}
