/*
 * Restricts which characters the Android EditText behind a MAUI Entry accepts, and installs a
 * decimal input filter on it. On attach it builds the filter from the native view and the Entry's
 * MaxLength, sets a DigitsKeyListener from the allowed-character string, and makes that filter the
 * view's only one. Detaching disposes the filter and clears both the listener and the filters.
 * Dispose releases the same filter, guarded by a flag.
 */
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using AView = Android.Views.View;
using IKeyListener = Android.Text.Method.IKeyListener;
using IInputFilter = Android.Text.IInputFilter;

namespace Components.MAUI.Behaviors;
/// <summary>
/// 在 Android 平台设置小数输入，且区分区域设置 (CultureInfo)
/// 还支持在接受的键中指定项目
/// </summary>
public class CultureInfoSeparatorBehavior : PlatformBehavior<Microsoft.Maui.Controls.Entry, EditText>, IDisposable
{
    /// <summary> 是否已经被销毁的判断标准 </summary>
    private bool _disposed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _allowedCharacters;
    /// <summary>
    /// 实体视图对象
    /// </summary>
    private Microsoft.Maui.Controls.Entry _entry;
    /// <summary>
    /// 小数输入过滤器
    /// </summary>
    private DecimalInputFilter _decimalInputFilter;
    /// <summary>
    /// The default accepts digits plus both comma and period, so either decimal separator can be
    /// typed. A null or whitespace string removes the key listener instead of restricting keys.
    /// </summary>
    public CultureInfoSeparatorBehavior(string allowedCharacters = "0123456789,.") => _allowedCharacters = allowedCharacters;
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
            _decimalInputFilter?.Dispose();
        }
        _disposed = true;
    }
    #endregion

    protected override void OnAttachedTo(Microsoft.Maui.Controls.Entry bindable, [NotNull] EditText platformView)
    {
        // 调用基类方法
        base.OnAttachedTo(bindable, platformView);
        // The Entry is stored before the filter is created because the filter receives its
        // MaxLength at attach time.
        _entry = bindable;
        // 初始化过滤器
        _decimalInputFilter = new DecimalInputFilter(platformView, _entry.MaxLength);
        // 设置键盘控制器
        platformView.KeyListener = string.IsNullOrWhiteSpace(_allowedCharacters) ? null : DigitsKeyListener.GetInstance(_allowedCharacters);
        // 添加小数输入过滤器
        platformView.SetFilters([_decimalInputFilter]);
    }
    protected override void OnDetachedFrom(Microsoft.Maui.Controls.Entry bindable, [NotNull] EditText platformView)
    {
        // 释放过滤器
        _decimalInputFilter?.Dispose();
        // 调用基类方法
        base.OnDetachedFrom(bindable, platformView);
        // 释放键盘
        platformView.KeyListener = null;
        // SetFilters replaces the whole array, so after detaching the view has no input filters at
        // all, including any it had before attaching.
        platformView.SetFilters([]);
    }
}
