// Stand-in for the maker's OBMENO-WPF library (obmeno.WPF.OBMENO_Button): the button states of the OBMENO touch
// look as attached properties, with the extension-method forms the program calls. The style dictionary
// Resources/Template_OBMENO-Pilot-PAD.xaml shows them.
using System.Windows;
using System.Windows.Controls;

namespace obmeno.WPF.OBMENO_Button
{
    public static class obmenoButtonExtension
    {
        /// <summary> Button ist ausgewählt (Menüpunkt offen) </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(obmenoButtonExtension), new PropertyMetadata(false));

        /// <summary> Button wartet auf eine Auswahl (z.B. eine Figur im Plan wird gewählt) </summary>
        public static readonly DependencyProperty IsSelectProperty =
            DependencyProperty.RegisterAttached("IsSelect", typeof(bool), typeof(obmenoButtonExtension), new PropertyMetadata(false));

        /// <summary> Funktion des Buttons ist aktiv (eingeschaltet) </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(obmenoButtonExtension), new PropertyMetadata(false));

        /// <summary> Button sieht gesperrt aus, bleibt aber klickbar (z.B. fehlende Lizenz) </summary>
        public static readonly DependencyProperty IsDisableWithClickProperty =
            DependencyProperty.RegisterAttached("IsDisableWithClick", typeof(bool), typeof(obmenoButtonExtension), new PropertyMetadata(false));

        public static void SetIsSelected(this Control clControl, bool bValue = true) { clControl.SetValue(IsSelectedProperty, bValue); }
        public static bool GetIsSelected(this Control clControl) { return (bool)clControl.GetValue(IsSelectedProperty); }

        public static void SetIsSelect(this Control clControl, bool bValue = true) { clControl.SetValue(IsSelectProperty, bValue); }
        public static bool GetIsSelect(this Control clControl) { return (bool)clControl.GetValue(IsSelectProperty); }

        public static void SetIsActive(this Control clControl, bool bValue = true) { clControl.SetValue(IsActiveProperty, bValue); }
        public static bool GetIsActive(this Control clControl) { return (bool)clControl.GetValue(IsActiveProperty); }

        public static void SetIsDisableWithClick(this Control clControl, bool bValue = true) { clControl.SetValue(IsDisableWithClickProperty, bValue); }
        public static bool GetIsDisableWithClick(this Control clControl) { return (bool)clControl.GetValue(IsDisableWithClickProperty); }
    }
}
