/*
 * Base layout that gives derived layouts an injected AlertDialog service and a protected set of
 * ModuleKeyCode values, which stays null until a derived class assigns it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public class MyLayoutComponentBase : LayoutComponentBase
    {
        [Inject]
        protected AlertDialog AlertDialog { get; set; }

        protected HashSet<ModuleKeyCode> CurrentRoleRightMapping;

    }
}
