namespace Components.MAUI.Localization {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse, um lokalisierte Zeichenfolgen usw. nachzuschlagen.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie anschließend ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Localization_de {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization_de() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Components.MAUI.Localization.Localization_de", typeof(Localization_de).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ermöglicht das Überschreiben der CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Characters remaining ähnelt.
        /// </summary>
        internal static string Accessibility_RichText_Counter {
            get {
                return ResourceManager.GetString("Accessibility_RichText_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Expanded ähnelt.
        /// </summary>
        internal static string Accessibility_DataPicker_State_Expanded {
            get {
                return ResourceManager.GetString("Accessibility_DataPicker_State_Expanded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Collapsed ähnelt.
        /// </summary>
        internal static string Accessibility_DataPicker_State_Collapsed {
            get {
                return ResourceManager.GetString("Accessibility_DataPicker_State_Collapsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Checked ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_Checked {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Checked ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_Checked {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UnChecked ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_UnChecked {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_UnChecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UnChecked ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_UnChecked {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_UnChecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Is not selected ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_IsUnCheckedDescription {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_IsUnCheckedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If selected, {0} will be {1} ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_Description {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select to Check&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_Check {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select to uncheck&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_UnCheck {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_UnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select to check&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_Check {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select to uncheck&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_UnCheck {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_UnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Is selected ähnelt.
        /// </summary>
        internal static string Accessibility_RadioButton_IsCheckedDescription {
            get {
                return ResourceManager.GetString("Accessibility_RadioButton_IsCheckedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Image radio button, {0}, Is enabled. ähnelt.
        /// </summary>
        internal static string Accessibility_ImageRadioButton_Enabled_Description {
            get {
                return ResourceManager.GetString("Accessibility_ImageRadioButton_Enabled_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Loading... ähnelt.
        /// </summary>
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Showing 1 tab ähnelt.
        /// </summary>
        internal static string Accessibility_TabsCountToText_One {
            get {
                return ResourceManager.GetString("Accessibility_TabsCountToText_One", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Showing 2 tabs ähnelt.
        /// </summary>
        internal static string Accessibility_TabsCountToText_Two {
            get {
                return ResourceManager.GetString("Accessibility_TabsCountToText_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected tab is 4 of 4&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_SelectedIndexToText_Four {
            get {
                return ResourceManager.GetString("Accessibility_SelectedIndexToText_Four", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected tab is 1 of 4&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_SelectedIndexToText_One {
            get {
                return ResourceManager.GetString("Accessibility_SelectedIndexToText_One", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected tab is 3 of 4&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_SelectedIndexToText_Three {
            get {
                return ResourceManager.GetString("Accessibility_SelectedIndexToText_Three", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected tab is 2 of 4&quot; ähnelt.
        /// </summary>
        internal static string Accessibility_SelectedIndexToText_Two {
            get {
                return ResourceManager.GetString("Accessibility_SelectedIndexToText_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Showing 4 tabs ähnelt.
        /// </summary>
        internal static string Accessibility_TabsCountToText_Four {
            get {
                return ResourceManager.GetString("Accessibility_TabsCountToText_Four", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Showing 3 tabs ähnelt.
        /// </summary>
        internal static string Accessibility_TabsCountToText_Three {
            get {
                return ResourceManager.GetString("Accessibility_TabsCountToText_Three", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected ähnelt.
        /// </summary>
        internal static string Accessibility_CustomTabHostViewItem_Checked {
            get {
                return ResourceManager.GetString("Accessibility_CustomTabHostViewItem_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tab {0} ähnelt.
        /// </summary>
        internal static string Accessibility_CustomTabHostViewItem_TabNumber {
            get {
                return ResourceManager.GetString("Accessibility_CustomTabHostViewItem_TabNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Double – tap to activate. ähnelt.
        /// </summary>
        internal static string Accessibility_DoubleTapToActivate {
            get {
                return ResourceManager.GetString("Accessibility_DoubleTapToActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Snackbar with message ähnelt.
        /// </summary>
        internal static string Accessiblity_Snackbar_Description {
            get {
                return ResourceManager.GetString("Accessiblity_Snackbar_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear AC Name ähnelt.
        /// </summary>
        internal static string Accessibility_AutoCompleteTextBoxEntry_ClearButtonDescription {
            get {
                return ResourceManager.GetString("Accessibility_AutoCompleteTextBoxEntry_ClearButtonDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name. Required field ähnelt.
        /// </summary>
        internal static string Accessibility_TextBoxEntry_RequiredText {
            get {
                return ResourceManager.GetString("Accessibility_TextBoxEntry_RequiredText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear Name ähnelt.
        /// </summary>
        internal static string Accessibility_TextBoxEntry_ClearButtonDescription {
            get {
                return ResourceManager.GetString("Accessibility_TextBoxEntry_ClearButtonDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Show Password ähnelt.
        /// </summary>
        internal static string Accessibility_TextBoxEntry_ShowPasswordDescription {
            get {
                return ResourceManager.GetString("Accessibility_TextBoxEntry_ShowPasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hide Password ähnelt.
        /// </summary>
        internal static string Accessibility_TextBoxEntry_HidePasswordDescription {
            get {
                return ResourceManager.GetString("Accessibility_TextBoxEntry_HidePasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch Name: ähnelt.
        /// </summary>
        internal static string Accessibility_SwitchComponent_Description {
            get {
                return ResourceManager.GetString("Accessibility_SwitchComponent_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch is off ähnelt.
        /// </summary>
        internal static string Accessibility_SwitchComponent_SwitchOff {
            get {
                return ResourceManager.GetString("Accessibility_SwitchComponent_SwitchOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch is on ähnelt.
        /// </summary>
        internal static string Accessibility_SwitchComponent_SwitchOn {
            get {
                return ResourceManager.GetString("Accessibility_SwitchComponent_SwitchOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataPicker: ähnelt.
        /// </summary>
        internal static string Accessibility_MultiDataPicker_Description {
            get {
                return ResourceManager.GetString("Accessibility_MultiDataPicker_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Field: ähnelt.
        /// </summary>
        internal static string Accessibility_Field_Description {
            get {
                return ResourceManager.GetString("Accessibility_Field_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Change check state: ähnelt.
        /// </summary>
        internal static string Accessibility_CheckBox_ChangeCheck {
            get {
                return ResourceManager.GetString("Accessibility_CheckBox_ChangeCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die , with image &apos;{0}&apos; ähnelt.
        /// </summary>
        internal static string Accessibility_NullableImage_DescriptionSuffix {
            get {
                return ResourceManager.GetString("Accessibility_NullableImage_DescriptionSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die , no image available ähnelt.
        /// </summary>
        internal static string Accessibility_NullableImage_DefaultNoImageText {
            get {
                return ResourceManager.GetString("Accessibility_NullableImage_DefaultNoImageText", resourceCulture);
            }
        }
    }
}
