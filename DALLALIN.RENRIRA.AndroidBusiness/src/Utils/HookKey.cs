/*
 * Holds the hotkey definitions taken from the business data cache and answers lookups by group,
 * module or pressed key. Instance lazily creates the singleton under a lock. ReloadHookKey fills
 * the static list and replaces the instance, so a reload is seen even through earlier references.
 * Every lookup returns null while the list is null.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{
    public class HookKey
    {
        private static Object _lock = new object();
        private static HookKey _instance = null;
        /// <summary>
        /// List reference taken from the cache at the last reload; a later reassignment of the
        /// cache property is not seen until ReloadHookKey runs again.
        /// </summary>
        private static List<HookKeyItem>? _HookKeyItemList = null;

        public static HookKey Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            // Double-checked locking: only the first caller through the lock loads
                            // the list. ReloadHookKey itself takes no lock.
                            ReloadHookKey();
                        }
                    }
                }
                return _instance;
            }
        }

        public static void ReloadHookKey()
        {
            _HookKeyItemList = BusinessDataCache.Cache.HookKeyItems;
            _instance = new HookKey();
        }

        /// <summary>
        /// 获取指定模块快捷键列表
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public List<HookKeyItem>? GetHookKeyList(HookKeyGroupEnum group)
        {
            if (_HookKeyItemList != null)
            {
                // Group matching is an exact comparison with the enum member's name; ALL entries
                // are not included here.
                return _HookKeyItemList.FindAll(x => x.Group == group.ToString());
            }
            return null;
        }

        /// <summary>
        /// 获取快捷键
        /// </summary>
        /// <param name="group"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public HookKeyItem? GetHookKeyByModule(HookKeyGroupEnum group, string module)
        {
            if (_HookKeyItemList != null)
            {
                return _HookKeyItemList.FirstOrDefault(x => x.Group == group.ToString() && x.Module.Equals(module));
            }
            return null;
        }

        /// <summary>
        /// 获取指定快捷键
        /// </summary>
        /// <param name="group"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public HookKeyItem? GetHookKeyItem(HookKeyGroupEnum group, string key)
        {
            if (_HookKeyItemList != null)
            {
                string keyStr = key.ToString();
                // Handles keys given as "first, second": when the trimmed second part is a key of
                // KeysTransfer.Map, the key becomes the mapped value plus "+" plus the untrimmed
                // first part, so Map["M"] = "P" turns "K, M" into "P+K".
                if (keyStr.Contains(','))
                {                    
                    string[] keyStrArr = keyStr.Split(',');
                    if(keyStrArr.Length > 1)
                    {
                        string keyStrSub = keyStrArr[1].Trim();
                        if (KeysTransfer.Map.ContainsKey(keyStrSub))
                        {
                            keyStr = KeysTransfer.Map[keyStrSub] + "+" + keyStrArr[0];
                        }
                    }
                }
                else if(KeysTransfer.Map.ContainsKey(keyStr))
                {
                    // Without a comma, the whole key is replaced by its mapped value when the map
                    // contains it.
                    keyStr = KeysTransfer.Map[keyStr].ToString();
                }

                return _HookKeyItemList.FirstOrDefault(x => 
                {
                    // Matches case-insensitively against either the normalised or the original
                    // key, within the requested group or ALL. The first match in list order wins,
                    // so order decides between a group entry and an ALL entry for the same key.
                    if(!string.IsNullOrWhiteSpace(x.Group) 
                        && (x.Group == group.ToString() || x.Group == HookKeyGroupEnum.ALL.ToString())
                        && !string.IsNullOrWhiteSpace(x.KeyCode) 
                        && (keyStr.ToLower() == x.KeyCode.ToLower() || key.ToString().ToLower() == x.KeyCode.ToLower()))
                    {
                        return true;
                    }
                    return false;
                });
            }
            return null;
        }

        /// <summary>
        /// 获取指定模块快捷键列表(明细页)
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public List<HookKeyItem>? GetHookKeyItemInfo(HookKeyGroupEnum group)
        {
            if (_HookKeyItemList != null)
            {
                // Returns the group's entries plus ALL entries, keeping only those with a
                // non-empty key code.
                return _HookKeyItemList.FindAll(x => (x.Group == group.ToString() || x.Group == HookKeyGroupEnum.ALL.ToString()) && !string.IsNullOrEmpty(x.KeyCode));
            }
            return null;
        }
    }
}
