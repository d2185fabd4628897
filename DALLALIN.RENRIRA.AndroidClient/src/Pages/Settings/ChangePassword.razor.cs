/*
 * Changes a password through CommonApi.UpdatePassword in a dialog. Submit checks the three inputs
 * locally and shows the server's text when a MessageException comes back; ToggleShow switches the
 * inputs between hidden and plain text.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    public partial class ChangePassword : BaseDialog<DialogResult>
    {
        [Inject]
        private BusinessDataService businessDataService { get; set; }

        /// <summary>
        /// These component references start null until they are set.
        /// </summary>
        BootstrapBlazor.Components.BootstrapPassword _oldPassword;
        BootstrapBlazor.Components.BootstrapPassword _newPassword;
        BootstrapBlazor.Components.BootstrapPassword _newPassword1;

        /// <summary>
        /// All three attribute maps are nullable and start null.
        /// </summary>
        Dictionary<string, object>? hideAttributes;
        Dictionary<string, object>? showAttributes;
        Dictionary<String, object>? attributes;

        /// <summary>
        /// The three password inputs start as empty strings, not null.
        /// </summary>
        private string oldPassword { get; set; } = "";
        private string newPassword { get; set; } = "";
        private string newPassword1 { get; set; } = "";

        /// <summary>
        /// 校验或修改失败的提示
        /// </summary>
        private string errMsg;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Two fixed attribute maps; attributes always points at one of them.
            hideAttributes = new Dictionary<string, object>() { { "type", "password" } };
            showAttributes = new Dictionary<string, object>() { { "type", "text" } };
            attributes = hideAttributes;
        }

        /// <summary>
        /// 显示或隐藏密码
        /// </summary>
        private void ToggleShow()
        {
            // Compares references, so the swap works because attributes holds one of the two maps.
            attributes = attributes == hideAttributes ? showAttributes : hideAttributes;
        }

        /// <summary>
        /// 校验后提交服务端修改，原密码不对时显示服务端的提示
        /// </summary>
        public override async Task Submit()
        {
            // The first failing check sets the message, in this order: empty old password, empty
            // new password, a repeat that differs, new equal to old; null means every check
            // passed.
            errMsg = string.IsNullOrEmpty(oldPassword) ? "请输入原密码"
                : string.IsNullOrEmpty(newPassword) ? "请输入新密码"
                : newPassword != newPassword1 ? "两次输入的新密码不一致"
                : newPassword == oldPassword ? "新密码不能与原密码相同"
                : null;
            if (errMsg != null)
            {
                return;
            }
            // Only MessageException is caught; its message stays in the dialog and the dialog
            // remains open.
            try
            {
                await new CommonApi().UpdatePassword(oldPassword, newPassword);
            }
            catch (MessageException ex)
            {
                errMsg = ex.Message;
                return;
            }
            // Closes before showing the success notice.
            await Close(DialogResult.Yes);
            await AlertDialog.ShowConfirm("密码修改成功，下次登录请使用新密码", "提示", false);
        }

    }
}
