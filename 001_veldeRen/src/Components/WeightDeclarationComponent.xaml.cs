/*
 * Exposes a reusable MAUI content view whose state is set from outside through three bindable
 * properties: two command slots and a trailer flag. Each CLR property only forwards to GetValue or
 * SetValue with its static identifier, so bindings, styles and code all share one stored value per
 * instance.
 */
namespace veldeRen.Components {
    
    
    public partial class WeightDeclarationComponent : global::Microsoft.Maui.Controls.ContentView {
        
        public WeightDeclarationComponent() {
            // Loads the paired XAML layout, which must run before any element declared in that
            // markup exists.
            InitializeComponent();
        }
        
        /// <summary>
        /// OneWay with a null default, so a command assigned by the parent flows in and the getter
        /// returns null until one is set.
        /// </summary>
        public static readonly global::Microsoft.Maui.Controls.BindableProperty ShowWeightInformationCommandProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("ShowWeightInformationCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::veldeRen.Components.WeightDeclarationComponent), null, global::Microsoft.Maui.Controls.BindingMode.OneWay);
        
        public global::System.Windows.Input.ICommand ShowWeightInformationCommand {
            get {
                return ((global::System.Windows.Input.ICommand)(base.GetValue(ShowWeightInformationCommandProperty)));
            }
            set {
                base.SetValue(ShowWeightInformationCommandProperty, value);
            }
        }
        
        /// <summary>
        /// TwoWay, so a value set by the view itself is also pushed back to the bound source.
        /// </summary>
        public static readonly global::Microsoft.Maui.Controls.BindableProperty TravelingWithTrailerProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("TravelingWithTrailer", typeof(bool), typeof(global::veldeRen.Components.WeightDeclarationComponent), null, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        
        public bool TravelingWithTrailer {
            get {
                return ((bool)(base.GetValue(TravelingWithTrailerProperty)));
            }
            set {
                base.SetValue(TravelingWithTrailerProperty, value);
            }
        }
        
        /// <summary>
        /// The registered name must match the CLR property name for XAML bindings to resolve it.
        /// </summary>
        public static readonly global::Microsoft.Maui.Controls.BindableProperty TravelingWithTrailerChangedCommandProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("TravelingWithTrailerChangedCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::veldeRen.Components.WeightDeclarationComponent), null, global::Microsoft.Maui.Controls.BindingMode.OneWay);
        
        public global::System.Windows.Input.ICommand TravelingWithTrailerChangedCommand {
            get {
                return ((global::System.Windows.Input.ICommand)(base.GetValue(TravelingWithTrailerChangedCommandProperty)));
            }
            set {
                base.SetValue(TravelingWithTrailerChangedCommandProperty, value);
            }
        }
    }
}
