/*
 * Wraps an image and a label, named BtnIcon and BtnLabel, into a tappable button whose look is set
 * through its own bindable properties. AddBindings links each property to the matching image or
 * label property, with this control as the source, so values flow from the button into its
 * children. A tap raises Clicked and then runs the inherited Command if it can execute.
 */
using Components.MAUI.Accessibility;

namespace Components.MAUI;

public partial class TransparentIconButton : ButtonElement
{
	#region Bindable Properties

	public static readonly BindableProperty ButtonIconProperty = BindableProperty.Create(nameof(ButtonIcon), typeof(string), typeof(TransparentIconButton));

	public string? ButtonIcon
	{
		get => (string?)GetValue(ButtonIconProperty);
		set
		{
			SetValue(ButtonIconProperty, value);
			// BtnIcon is made visible only when a non-null value passes through this setter;
			// assigning null later leaves it visible.
			if (value is not null)
				BtnIcon.IsVisible = true;
		}
	}

	/// <summary>
	/// ButtonText and ButtonTextColor have no default, so until they are set the label receives
	/// null text and a null color.
	/// </summary>
	public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(TransparentIconButton));

    public string? ButtonText
	{
		get => (string?)GetValue(ButtonTextProperty);
		set => SetValue(ButtonTextProperty, value);
	}

	public static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(TransparentIconButton));

    public Color? ButtonTextColor
	{
		get => (Color?)GetValue(ButtonTextColorProperty);
		set => SetValue(ButtonTextColorProperty, value);
	}

	public static readonly BindableProperty ButtonTextDecorationProperty = BindableProperty.Create(nameof(ButtonTextDecoration), typeof(TextDecorations), typeof(TransparentIconButton), TextDecorations.None);

	public TextDecorations ButtonTextDecoration
	{
		get => (TextDecorations)GetValue(ButtonTextDecorationProperty);
		set => SetValue(ButtonTextDecorationProperty, value);
	}

	public static readonly BindableProperty ButtonFontFamilyProperty = BindableProperty.Create(nameof(ButtonFontFamily), typeof(string), typeof(TransparentIconButton));

	public string? ButtonFontFamily
	{
		get => (string?)GetValue(ButtonFontFamilyProperty);
		set => SetValue(ButtonFontFamilyProperty, value);
	}

	/// <summary>
	/// When unset, the label is given a font size of 15.
	/// </summary>
	public static readonly BindableProperty ButtonFontSizeProperty = BindableProperty.Create(nameof(ButtonFontSize), typeof(double), typeof(TransparentIconButton), 15d);

	public double ButtonFontSize
	{
		get => (double)GetValue(ButtonFontSizeProperty);
		set => SetValue(ButtonFontSizeProperty, value);
	}

	/// <summary>
	/// The default is -1, the label's unset value, and the binding passes it to the label's
	/// LineHeight.
	/// </summary>
	public static readonly BindableProperty ButtonLineHeightProperty = BindableProperty.Create(nameof(ButtonLineHeight), typeof(double), typeof(TransparentIconButton), -1d);

	public double ButtonLineHeight
	{
		get => (double)GetValue(ButtonLineHeightProperty);
		set => SetValue(ButtonLineHeightProperty, value);
	}

	#endregion

	public event EventHandler? Clicked;

	public TransparentIconButton()
	{
		// InitializeComponent must run first, because it creates BtnIcon and BtnLabel, which
		// AddBindings then binds.
		InitializeComponent();
		AddBindings();
	}

	private void AddBindings()
	{
		// Each binding names this control as its source, so it reads the button's own properties
		// rather than the BindingContext the button inherits.
		BtnIcon.SetBinding(Image.SourceProperty, new Binding(nameof(ButtonIcon), source: this));
		BtnLabel.SetBinding(Label.TextProperty, new Binding(nameof(ButtonText), source: this));
		BtnLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(ButtonTextColor), source: this));
		BtnLabel.SetBinding(Label.FontFamilyProperty, new Binding(nameof(ButtonFontFamily), source: this));
		BtnLabel.SetBinding(Label.FontSizeProperty, new Binding(nameof(ButtonFontSize), source: this));
		BtnLabel.SetBinding(Label.TextDecorationsProperty, new Binding(nameof(ButtonTextDecoration), source: this));
		BtnLabel.SetBinding(Label.LineHeightProperty, new Binding(nameof(ButtonLineHeight), source: this));

		// The tap handler raises Clicked before any command check, so subscribers are notified
		// even when Command is null or CanExecute returns false.
		GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() =>
		{
			// check if something is subsribed to the Clicked event and pass the sender and event args
			Clicked?.Invoke(this, EventArgs.Empty);
			// check if a command is bound to the button
			if (Command is null || !Command.CanExecute(CommandParameter))
				return;
			// execute the command
			Command.Execute(CommandParameter);
		}) } );
	}
}
