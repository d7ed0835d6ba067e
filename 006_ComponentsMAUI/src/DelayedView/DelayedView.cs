/*
 * Lazy view whose LoadView waits DelayInMilliseconds, 200 by default, in a monitored task and then
 * shows View as content.
 */
using Sharpnado.Tasks;

namespace Components.MAUI.DelayedView;

public class DelayedView : ComponentsLazyView
{
    public static readonly BindableProperty ViewProperty = BindableProperty.Create(nameof(View), typeof(View), typeof(DelayedView));

    public int DelayInMilliseconds { get; set; } = 200;

    public View View
    {
        get => (View)GetValue(ViewProperty);
        set => SetValue(ViewProperty, value);
    }

    public override void LoadView()
    {
        if (IsLazyLoaded)
        {
            return;
        }

        TaskMonitor.Create(async () =>
        {
            await Task.Delay(DelayInMilliseconds);

            // Checked again after the wait, since several LoadView calls during the delay each
            // start a timer; the later ones return here.
            if (IsLazyLoaded)
            {
                return;
            }

            IsLazyLoaded = true;
            Content = View;
        });
    }
}
