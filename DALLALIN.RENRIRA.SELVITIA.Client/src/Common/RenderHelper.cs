/*
 * Builds Blazor render fragments for component types given as type parameters. GetListItemFragment
 * returns a template that renders Comp with each item as its Item parameter. GetRenderFragment
 * returns a fragment together with a task for the component instance. The task completes when
 * Blazor captures the instance, or yields null if that does not happen within five seconds.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public static class RenderHelper
{
    /// <summary>
    /// 获取列表项渲染片段
    /// </summary>
    /// <typeparam name="Comp"></typeparam>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static RenderFragment<T> GetListItemFragment<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Comp, T>() where Comp : ListItemComp<T>
    {
        RenderFragment<T> templateFragment = item => builder =>
        {
            var i = 0;
            builder.OpenComponent<Comp>(i++);
            // The parameter is named by a string, so Comp must declare a parameter called Item of
            // type T.
            builder.AddComponentParameter(i++, "Item", item);
            builder.CloseComponent();
        };
        return templateFragment;
    }


    /// <summary>
    /// 获取列渲染片段
    /// </summary>
    /// <param name="parameters">构造参数</param>
    /// <param name="index">序号</param>
    /// <typeparam name="Comp"></typeparam>
    /// <returns>The fragment to render, and the instance once it has been rendered.</returns>
    public static (Task<Comp?> comp, RenderFragment? fragment) GetRenderFragment<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Comp>(Dictionary<string, object>? parameters, int index) where Comp : BaseComp
    {
        Comp? comp = null; 
        var tcs = new TaskCompletionSource();
        var fragment = new RenderFragment(builder =>
        {
            // The caller's index is used as this component's sequence number, while the parameters
            // and the capture count from 0.
            builder.OpenComponent<Comp>(index);
            var seq1 = 0;
            // A null or empty dictionary adds no parameters.
            if (!parameters.IsNullOrEmpty())
            {
                foreach (var parameter in parameters!)
                {
                    builder.AddComponentParameter(seq1++, parameter.Key, parameter.Value);
                }
            }

            builder.AddComponentReferenceCapture(seq1++, inst =>
            {
                comp = (Comp) inst;
                // TrySetResult lets the capture and the timeout race without throwing, and a later
                // capture on re-render is ignored by the completed source.
                tcs.TrySetResult();
            });
            builder.CloseComponent();
        });
        
        // The fragment goes back at once, so the caller can render it and then await comp.
        return (WaitForComp(), fragment);

        async Task<Comp?> WaitForComp()
        {
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            // After 5 seconds with no capture, the timer completes the task, and WaitForComp
            // returns null.
            var timeout = cts.Token.Register(() => tcs.TrySetResult());
            try
            {
                await tcs.Task;
            }
            finally
            {
                await timeout.DisposeAsync();
            }
            return comp;
        }
    }
}
