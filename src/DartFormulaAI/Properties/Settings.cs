using System.Configuration;

namespace DartFormulaAI.Properties
{
    /// <summary>
    /// User settings, saved with Save(): chart window places, chart backgrounds and the scoreboard
    /// colours. Setting a value raises PropertyChanged with its name.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// A single shared, synchronized instance, used from the UI and from other threads.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Mono writes a setting still at its default as an empty value, which reads back as an
        /// empty colour or point; setting each to itself first stores its real value.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            // The base writes only after every value has been set explicitly.
            base.Save();
        }

        /// <summary>
        /// Points and sizes use the "x, y" form. Each of the three chart windows has its own
        /// position and size pair.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100, 100")]
        public Point frmCh1Pos { get => (Point)this[nameof(frmCh1Pos)]; set => this[nameof(frmCh1Pos)] = value; }

        [UserScopedSetting, DefaultSettingValue("816, 489")]
        public Size frmCh1Size { get => (Size)this[nameof(frmCh1Size)]; set => this[nameof(frmCh1Size)] = value; }

        [UserScopedSetting, DefaultSettingValue("150, 150")]
        public Point frmCh2Pos { get => (Point)this[nameof(frmCh2Pos)]; set => this[nameof(frmCh2Pos)] = value; }

        [UserScopedSetting, DefaultSettingValue("816, 489")]
        public Size frmCh2Size { get => (Size)this[nameof(frmCh2Size)]; set => this[nameof(frmCh2Size)] = value; }

        [UserScopedSetting, DefaultSettingValue("200, 200")]
        public Point frmCh3Pos { get => (Point)this[nameof(frmCh3Pos)]; set => this[nameof(frmCh3Pos)] = value; }

        [UserScopedSetting, DefaultSettingValue("616, 439")]
        public Size frmCh3Size { get => (Size)this[nameof(frmCh3Size)]; set => this[nameof(frmCh3Size)] = value; }

        /// <summary>
        /// Colour defaults are named colours.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("White")]
        public Color chartListViewBackColor { get => (Color)this[nameof(chartListViewBackColor)]; set => this[nameof(chartListViewBackColor)] = value; }

        /// <summary>
        /// This value and chartAreaBackColor are also held in PlayerColorManager as
        /// _AREA_BACK_COLOR and _CHART_BACK_COLOR, and btnPickColor_Click updates both places.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("White")]
        public Color chartPlotAreaBackColor { get => (Color)this[nameof(chartPlotAreaBackColor)]; set => this[nameof(chartPlotAreaBackColor)] = value; }

        [UserScopedSetting, DefaultSettingValue("WhiteSmoke")]
        public Color chartAreaBackColor { get => (Color)this[nameof(chartAreaBackColor)]; set => this[nameof(chartAreaBackColor)] = value; }

        /// <summary>
        /// The SB_ names double as keys: btnPickColor_Click writes Settings.Default[key] with the
        /// combo text, so renaming one breaks its colour choice.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Black")]
        public Color SB_BACK { get => (Color)this[nameof(SB_BACK)]; set => this[nameof(SB_BACK)] = value; }

        [UserScopedSetting, DefaultSettingValue("White")]
        public Color SB_FORE { get => (Color)this[nameof(SB_FORE)]; set => this[nameof(SB_FORE)] = value; }

        [UserScopedSetting, DefaultSettingValue("Navy")]
        public Color SB_SEL_BACK { get => (Color)this[nameof(SB_SEL_BACK)]; set => this[nameof(SB_SEL_BACK)] = value; }

        [UserScopedSetting, DefaultSettingValue("Yellow")]
        public Color SB_SEL_FORE { get => (Color)this[nameof(SB_SEL_FORE)]; set => this[nameof(SB_SEL_FORE)] = value; }

        [UserScopedSetting, DefaultSettingValue("Gold")]
        public Color SB_WIN_BACK { get => (Color)this[nameof(SB_WIN_BACK)]; set => this[nameof(SB_WIN_BACK)] = value; }

        [UserScopedSetting, DefaultSettingValue("Black")]
        public Color SB_WIN_FORE { get => (Color)this[nameof(SB_WIN_FORE)]; set => this[nameof(SB_WIN_FORE)] = value; }
    }
}
