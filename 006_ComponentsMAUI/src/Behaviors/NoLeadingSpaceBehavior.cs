/*
 * Stops the Android EditText behind a MAUI Entry from taking a leading space by making a
 * NoLeadingSpaceInputFilter its only input filter. Attach creates and sets the filter. Detach
 * disposes it and clears the filter list. Dispose releases it once, under a flag.
 */
using Android.Text;
using Android.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System.Diagnostics.CodeAnalysis;
using AView = Android.Views.View;
using IInputFilter = Android.Text.IInputFilter;

namespace Components.MAUI.Behaviors;

/// <summary>
/// 在 Android 平台禁止开头输入空格的行为
/// </summary>
public class NoLeadingSpaceBehavior : PlatformBehavior<Microsoft.Maui.Controls.Entry, EditText>, IDisposable
{
    /// <summary> 是否已经被销毁的判断标准 </summary>
    private bool _disposed;
    /// <summary>
    /// 禁止开头空格的输入过滤器
    /// </summary>
    private NoLeadingSpaceInputFilter _noLeadingSpaceInputFilter;
    protected override void OnAttachedTo(Microsoft.Maui.Controls.Entry bindable, [NotNull] EditText platformView)
    {
        // 调用基类方法
        base.OnAttachedTo(bindable, platformView);
        // The base attach runs first, so a null Entry still reaches the base class but gets no
        // filter.
        if (bindable is null)
        {
            return;
        }
        // 初始化过滤器
        _noLeadingSpaceInputFilter = new NoLeadingSpaceInputFilter();
        // 添加禁止开头空格的输入过滤器
        platformView.SetFilters([_noLeadingSpaceInputFilter]);
    }
    protected override void OnDetachedFrom(Microsoft.Maui.Controls.Entry bindable, [NotNull] EditText platformView)
    {
        // 调用基类方法
        base.OnDetachedFrom(bindable, platformView);
        // 释放过滤器
        _noLeadingSpaceInputFilter?.Dispose();
        // The empty array replaces every filter, so the view ends with none, including any it had
        // before attaching.
        platformView.SetFilters([]);
    }
    #region 实现 IDisposable 接口
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            // 释放托管资源
            _noLeadingSpaceInputFilter?.Dispose();
        }
        _disposed = true;
    }
    #endregion
}
