/*
 * Card result byte codes from 0x29 to 0x2C; zero marks an exception.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness;

public enum ResultEnum
{
    异常 = 0,
    成功 = 0x29,
    数据错误 = 0x2A,
    不支持的命令 = 0x2B,
    发送的消费金额错误 = 0x2C
}
