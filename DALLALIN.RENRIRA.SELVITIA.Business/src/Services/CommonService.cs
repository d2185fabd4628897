/*
 * Handles login, password change, version lookup and file uploads against CommonApi. Every upload
 * path ends in FileUpload, which first checks each file's extension against a per-FileType
 * whitelist. LogUpload adds zip compression, two size limits and a persisted list of log names
 * already uploaded. Login clears that list, so logs can be sent again after signing in.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services;

public class CommonService(CommonApi api) : BaseService
{
    private readonly CommonApi _api = api;
    /// <summary>
    /// Extensions are matched exactly with List.Contains, so case matters and ".JPG" is rejected
    /// for FileType.Image. Error allows only text and log files, while Normal also allows zip,
    /// which LogUpload depends on.
    /// </summary>
    private static readonly Dictionary<FileType, List<string>> _dicFileTypeExtensions = new()
    {
        { FileType.Image, [".jpeg",".jpg",".png",".gif",".bmp"] },
        { FileType.Normal, [".txt",".log",".csv",".zip"] },
        { FileType.Error, [".txt", ".log"] },
        { FileType.Excel, [".xls", ".xlsx"] }
    };

    //登录
    public async Task Login(LoginVModel data, bool isRemember)
    {
        // These checks run before any network call, and the first one that fails throws, so only
        // one message is shown.
        ThrowMsgExIF(data.tenantId.IsNullOrEmpty(), "商家不能为空");
        ThrowMsgExIF(data.userName.IsNullOrEmpty(), "用户名不能为空");
        ThrowMsgExIF(data.password.IsNullOrEmpty(), "密码不能为空");

        //登录账户
        var loginUser = await _api.Login(data);
        BusinessConsts.LoginUser = loginUser;

        if (isRemember)
        {
            //保存登录账户
            data.tenantName = loginUser.TenantName;
            // The saved model is the login request itself, with tenantName copied from the server
            // reply; unchecking remember deletes any earlier copy.
            PersistenceUtil.Set("LoginUser", data);
        }
        else
        {
            //删除登录账户
            PersistenceUtil.Remove("LoginUser");
        }

        //删除已上传日志记录
        PersistenceUtil.Remove("UploadLog");
    }

    //修改密码
    public async Task ChangePwd(string oldPwd, string newPwd, string reNewPwd)
    {
        ThrowMsgExIF(oldPwd.IsNullOrEmpty(), "旧密码不能为空");
        ThrowMsgExIF(newPwd.IsNullOrEmpty(), "新密码不能为空");
        ThrowMsgExIF(newPwd != reNewPwd, "新密码与确认密码不一致");

        await _api.ChangePwd(oldPwd, newPwd);
    }

    //图片上传
    public async Task<List<UploadResultVModel>> ImageUpload(List<UploadFileVModel> files)
    {
        return await FileUpload(FileType.Image, files);
    }

    //崩溃文件上传
    public async Task CrashUpload(UploadFileVModel file)
    {
        await FileUpload(FileType.Error, [file]);
    }

    //日志上传
    public async Task LogUpload(List<FileInfo> fileLogs)
    {
        ThrowMsgExIF(fileLogs.IsNullOrEmpty(), "没有需要上传的文件");
        //已经上传的文件
        var fileLogsForUploaded = PersistenceUtil.Get<List<string>>("UploadLog") ?? [];

        //可以上传的文件
        var fileLogsForNew = fileLogs.FindAll(o => !fileLogsForUploaded.Contains(o.Name));
        // Example: with a.log and b.log passed in and a.log already recorded, only b.log remains;
        // if both are recorded, this throws.
        ThrowMsgExIF(fileLogsForNew.IsNullOrEmpty(), "日志不能重复上传");

        // The cap is 52,428,800 bytes on the raw, uncompressed total of the new files; the long
        // literals keep the product in 64-bit.
        ThrowMsgExIF(fileLogsForNew.Sum(o => o.Length) > 50L * 1024L * 1024L, "上传文件总大小不能超过50M");

        //文件压缩
        var (isComplete, filePathName, error) = await ZipUtil.CompressFile(fileLogsForNew);

        //日志上传
        if (isComplete)
        {
            UploadFileVModel? fileData = null;

            var fileZip = new FileInfo(filePathName);
            using (var stream = fileZip.OpenRead())
            {
                var data = new byte[stream.Length];
                await stream.ReadExactlyAsync(data);

                // A second cap of 8,388,608 bytes applies to the zip itself, checked after the
                // whole file has been read into memory.
                ThrowMsgExIF(data.Length > 8 * 1024 * 1024, "文件过大，不允许上传");

                fileData = new()
                {
                    ExtensionName = fileZip.Extension,
                    FileName = fileZip.Name,
                    FullFileName = fileZip.FullName,
                    Content = data.ToArray(),
                    ContentType = "application/zip"
                };
            }
            if (fileData != null)
            {
                await FileUpload(FileType.Normal, [fileData]);

                //保存已上传文件记录
                PersistenceUtil.Set("UploadLog", fileLogs.Select(o => o.Name).ToList());
            }
        }
        else
        {
            ThrowMsgEx(error);
        }
    }

    //文件上传
    public async Task<List<UploadResultVModel>> FileUpload(FileType fileType, List<UploadFileVModel> files)
    {
        CheckFile(fileType, files);

        return await _api.FileUpload(fileType, files);
    }

    //检验文件
    private void CheckFile(FileType fileType, List<UploadFileVModel> files)
    {
        ThrowMsgExIF(files.IsNullOrEmpty(), "请选择要上传的文件");

        var extensions = _dicFileTypeExtensions.GetValueOrDefault(fileType) ?? [];
        ThrowMsgExIF(files.Any(o => !extensions.Contains(o.ExtensionName)), $"请上传[{extensions.JoinString(",")}]格式的文件");
    }

    //获取app最新版本
    public async Task<NewVersionVModel?> GetNewVersion()
    {
        return await _api.GetNewVersion();
    }
}
