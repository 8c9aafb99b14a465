namespace ExcelAddIn2.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$B$2")]
        public string DimCell
        {
            get
            {
                return ((string)(this["DimCell"]));
            }
            set
            {
                this["DimCell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$A$2")]
        public string NoCell
        {
            get
            {
                return ((string)(this["NoCell"]));
            }
            set
            {
                this["NoCell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$D$2")]
        public string ToolCell
        {
            get
            {
                return ((string)(this["ToolCell"]));
            }
            set
            {
                this["ToolCell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$E$2")]
        public string StartCal
        {
            get
            {
                return ((string)(this["StartCal"]));
            }
            set
            {
                this["StartCal"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$I$2")]
        public string EndCal
        {
            get
            {
                return ((string)(this["EndCal"]));
            }
            set
            {
                this["EndCal"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$J$2")]
        public string UpperCell
        {
            get
            {
                return ((string)(this["UpperCell"]));
            }
            set
            {
                this["UpperCell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$K$2")]
        public string LowerCell
        {
            get
            {
                return ((string)(this["LowerCell"]));
            }
            set
            {
                this["LowerCell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ToleranceSetting
        {
            get
            {
                return ((bool)(this["ToleranceSetting"]));
            }
            set
            {
                this["ToleranceSetting"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool putDimension
        {
            get
            {
                return ((bool)(this["putDimension"]));
            }
            set
            {
                this["putDimension"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool enableQuickAdds
        {
            get
            {
                return ((bool)(this["enableQuickAdds"]));
            }
            set
            {
                this["enableQuickAdds"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public double stampDia
        {
            get
            {
                return ((double)(this["stampDia"]));
            }
            set
            {
                this["stampDia"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int inputwidth
        {
            get
            {
                return ((int)(this["inputwidth"]));
            }
            set
            {
                this["inputwidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int taskPaneWidth
        {
            get
            {
                return ((int)(this["taskPaneWidth"]));
            }
            set
            {
                this["taskPaneWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double xcordfix
        {
            get
            {
                return ((double)(this["xcordfix"]));
            }
            set
            {
                this["xcordfix"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ycordfix
        {
            get
            {
                return ((double)(this["ycordfix"]));
            }
            set
            {
                this["ycordfix"] = value;
            }
        }
    }
}
