namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 电子秤品牌（配置按名称保存）
    /// </summary>
    public enum SteelyardBrandEnum
    {
        /// <summary>
        /// 顶尖PS1X
        /// </summary>
        顶尖_PS1 = 0,

        /// <summary>
        /// 凯士PRPLUS
        /// </summary>
        凯士_PRPLUS = 1,

        /// <summary>
        /// 凯士PRPLUS216
        /// </summary>
        凯士_PRPLUS216 = 2,

        /// <summary>
        /// 顶尖PBX
        /// </summary>
        顶尖_PBX = 3,

        /// <summary>
        /// 顶尖PBX-AL
        /// </summary>
        顶尖_PBX_AL = 4,

        /// <summary>
        /// 顶尖PBX-B-AL
        /// </summary>
        顶尖_PBX_B_AL = 5,

        /// <summary>
        /// 大华ACS
        /// </summary>
        大华_ACS = 6,

        /// <summary>
        /// 大华ACS-A
        /// </summary>
        大华_ACS_A = 7,

        /// <summary>
        /// 大华DB
        /// </summary>
        大华_DB = 8,

        /// <summary>
        /// 大华ACS30-Ab
        /// </summary>
        大华_ACS30_Ab = 9,

        /// <summary>
        /// 大华TCS300-Ab
        /// </summary>
        大华_TCS300_Ab = 10,

        /// <summary>
        /// 耐克斯ADSP
        /// </summary>
        耐克斯_ADSP = 11,

        /// <summary>
        /// 映拓
        /// </summary>
        映拓 = 12,

        /// <summary>
        /// 建宇TCS-15
        /// </summary>
        建宇_TCS_15 = 13,

        /// <summary>
        /// 迪宝G4-100KG
        /// </summary>
        迪宝_G4_100KG = 14,
    }
}
