/*
 * Gives an Android native view an accessibility description taken from a bindable Description
 * value. Attaching stores the MAUI view and then applies the current Description. Later changes go
 * through the property-changed callback to the same SetDescription path. SetDescription reaches
 * the native view through the stored view's handler and installs a new accessibility delegate that
 * carries the text. Detaching removes that delegate from the view and disposes it.
 */
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System.Runtime.Versioning;
using AView = Android.Views.View;

#pragma warning disable CA1416

namespace Components.MAUI.Behaviors;

/// <summary>
/// 自定义语义属性行为
/// </summary>
public class CustomSemanticPropertyBehavior : PlatformBehavior<Microsoft.Maui.Controls.View, AView>, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Holds only the most recently created delegate, because each SetDescription call overwrites
    /// this reference.
    /// </summary>
    private AView.AccessibilityDelegate _accessibilityDelegate;
    /// <summary>
    /// 视图的描述信息
    /// </summary>
    public static readonly BindableProperty DescriptionProperty = BindableProperty.CreateAttached(
        propertyName: "Description",                                 // 属性名
        returnType: typeof(string),                                  // 属性类型
        declaringType: typeof(CustomSemanticPropertyBehavior),       // 属性拥有者的类型
        defaultValue: default(string),                               // 属性的默认值
        defaultBindingMode: BindingMode.OneWay,                      // 默认绑定模式
        validateValue: null,                                         // 属性值的验证器
        propertyChanged: OnDescriptionChanged                        //属性值变化时触发的方法
    );
    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }
    public IView View { get; set; }
    /// <summary>
    /// 描述信息变化时更新视图描述的方法
    /// </summary>
    /// <param name="bindable">绑定的对象(行为)</param>
    /// <param name="oldValue">属性的原值</param>
    /// <param name="newValue">属性的新值</param>
    private static void OnDescriptionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A null new value is not a string, so clearing Description returns here and leaves the
        // last delegate on the view.
        if (bindable is not CustomSemanticPropertyBehavior behavior || newValue is not string description)
        {
            return;
        }
        behavior.SetDescription(description);
    }
    protected override void OnAttachedTo(Microsoft.Maui.Controls.View bindable, AView platformView)
    {
        // View must be set before SetDescription runs, because SetDescription finds the native
        // view through View.Handler.
        View = bindable;
        base.OnAttachedTo(bindable, platformView);
        SetDescription(Description);
    }
    protected override void OnDetachedFrom(Microsoft.Maui.Controls.View bindable, AView platformView)
    {
        platformView?.SetAccessibilityDelegate(null);
        _accessibilityDelegate?.Dispose();
        base.OnDetachedFrom(bindable, platformView);
    }

    private void SetDescription(string description)
    {
        // Returns without effect while the view has no handler or its platform view is not an
        // Android View. A value set during that time is applied on the next attach or change.
        if ((View?.Handler?.PlatformView as AView) is not { } platformView)
        {
            return;
        }
        // Any exception from creating or installing the delegate is caught and discarded, so that
        // description change is silently not applied.
        try
        {
            // 创建自定义 AccessibilityDelegate
            _accessibilityDelegate = new Others.CustomAccessibilityDelegate("android.view.View", true, description);
            platformView.SetAccessibilityDelegate(_accessibilityDelegate);
        }
        catch (Exception)
        {
        }
    }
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
            _accessibilityDelegate?.Dispose();
        }
        _disposed = true;
    }
}
#pragma warning restore CA1416
