/*
 * Wraps account and app-level server calls (login, password change, file upload, version check).
 * Each one is a single call to the inherited Post helper with an endpoint name and a payload, and
 * nothing is kept between calls.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs;

public class CommonApi : BaseApi
{
    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="data">登录信息</param>
    /// <returns></returns>
    public async Task<LoginUserVModel> Login(LoginVModel data)
    {
        // The tenant id is read from the login data and also passed to Post as its own argument,
        // alongside the full data object.
        var result = await Post<LoginUserVModel>("worker.login", data, tenantId: data.tenantId);
        // The null-forgiving operator only silences the nullable warning, so if Post yields null,
        // null still reaches the caller despite the non-nullable return type.
        return result!;
    }

    /// <summary>
    /// 修改用户密码
    /// </summary>
    /// <param name="oldPwd">当前密码</param>
    /// <param name="newPwd">新密码</param>
    /// <returns></returns>
    public async Task ChangePwd(string oldPwd, string newPwd)
    {
        // The anonymous type takes its member names from the parameters, so renaming oldPwd or
        // newPwd changes the payload's member names.
        await Post("worker.newpwd", new { oldPwd, newPwd });
    }

    /// <summary>
    /// 文件上传
    /// </summary>
    /// <param name="fileType">文件类型</param>
    /// <param name="files">文件列表</param>
    /// <returns></returns>
    public async Task<List<UploadResultVModel>?> FileUpload(FileType fileType, List<UploadFileVModel> files)
    {
        // Only the file type goes in the payload object, and the file list travels as Post's third
        // argument.
        return await Post<List<UploadResultVModel>>("file.upload", new { fileType = fileType }, files);
    }

    /// <summary>
    /// 是否有新版本
    /// </summary>
    /// <returns></returns>
    public async Task<NewVersionVModel?> GetNewVersion()
    {
        return await Post<NewVersionVModel>("get.new.version", new
        {
            appVersion = AppInfo.VersionString,
        });
    }
}
