/*
 * Exposes the runtime logger source switches of the current project settings as static properties,
 * so callers never touch the settings object directly. Each getter returns a fallback while no
 * settings are loaded. Each setter ignores a value equal to the stored one, writes it, keeps the
 * "all sources" switch and the individual sources mutually exclusive, and then calls
 * saveProjectSettings. The setters read and write CurrentProjectSetting in place, so they share
 * the handler's single current settings instance.
 */
using System.Collections.Generic;

namespace ConfigSuite.ProjectSettings;

public abstract partial class ProjectSettingsHandler
{
    /// <summary>
    /// The "all sources" switch. Turning it on clears every individual source and the two text
    /// dictionaries, and turning it off starts both dictionaries empty, so the two states never
    /// mix.
    /// </summary>
    public static bool RuntimeLoggerSourceAll
    {
        get
        {
            // With no settings loaded, all sources count as selected, unlike the individual
            // getters, which return false.
            if (CurrentProjectSetting == null)
                return true;

            return CurrentProjectSetting.RuntimeLoggerSourceAll;
        }
        set
        {
            // The early return skips both the reset below and the save, so repeated writes of the
            // same value leave the dictionaries untouched.
            if (value == CurrentProjectSetting.RuntimeLoggerSourceAll)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceAll = value;

            // These flags are written on the settings object rather than through the static
            // properties, so the individual setters do not run, do not call back into this setter
            // and do not save once per flag. The Extra01 to Extra23 flags have no static property
            // in this part of the class but are cleared here too.
            if (value)
            {
                // everything else false
                CurrentProjectSetting.RuntimeLoggerSourceOPC = false;
                CurrentProjectSetting.RuntimeLoggerSourceDatabase = false;
                CurrentProjectSetting.RuntimeLoggerSourceVXL = false;
                CurrentProjectSetting.RuntimeLoggerSourceGraphics = false;
                CurrentProjectSetting.RuntimeLoggerSourceSecurity = false;
                CurrentProjectSetting.RuntimeLoggerSourceTunneling = false;
                CurrentProjectSetting.RuntimeLoggerSourceAlarm = false;
                CurrentProjectSetting.RuntimeLoggerSourceSystem = false;
                CurrentProjectSetting.RuntimeLoggerSourceService = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra01 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra02 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra03 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra04 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra05 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra06 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra07 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra08 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra09 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra10 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra11 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra12 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra13 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra14 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra15 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra16 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra17 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra18 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra19 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra20 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra21 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra22 = false;
                CurrentProjectSetting.RuntimeLoggerSourceExtra23 = false;
                // The text and text filter dictionaries are set to null while all sources are on,
                // not just emptied.
                CurrentProjectSetting.RuntimeLoggerSourceText = null;
                CurrentProjectSetting.RuntimeLoggerSourceTextFilter = null;
            }

            // Reached only when the value went from true to false. Any earlier entries are
            // dropped, because new, empty dictionaries replace them. For example, turning on the
            // OPC source while All is on ends here with both dictionaries empty.
            if (value == false)
            {
                CurrentProjectSetting.RuntimeLoggerSourceText = new Dictionary<string, List<string>>();
                CurrentProjectSetting.RuntimeLoggerSourceTextFilter = new Dictionary<string, List<string>>();
            }

            // Runs once per real change of this switch. When an individual setter turns it off,
            // that setter saves again afterwards, so one change can lead to two saves.
            saveProjectSettings();
        }
    }

    /// <summary>
    /// The individual sources below follow the same pattern. The getter returns false with no
    /// settings loaded. The setter stores the value, turns All off only when the source is turned
    /// on, and saves.
    /// </summary>
    public static bool RuntimeLoggerSourceOPC
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceOPC;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceOPC)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceOPC = value;

            // Routed through the static property so that All's own reset and save run. If All is
            // already false, its setter returns at once and the dictionaries keep their entries.
            // Turning a source off never turns All back on, so every switch can end up false.
            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern as the OPC source: turning it on turns All off.
    /// </summary>
    public static bool RuntimeLoggerSourceDatabase
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceDatabase;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceDatabase)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceDatabase = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern as the OPC source, applied to the VXL flag.
    /// </summary>
    public static bool RuntimeLoggerSourceVXL
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceVXL;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceVXL)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceVXL = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the Graphics flag.
    /// </summary>
    public static bool RuntimeLoggerSourceGraphics
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceGraphics;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceGraphics)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceGraphics = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the Security flag.
    /// </summary>
    public static bool RuntimeLoggerSourceSecurity
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceSecurity;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceSecurity)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceSecurity = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the Tunneling flag.
    /// </summary>
    public static bool RuntimeLoggerSourceTunneling
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceTunneling;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceTunneling)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceTunneling = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the Alarm flag.
    /// </summary>
    public static bool RuntimeLoggerSourceAlarm
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceAlarm;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceAlarm)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceAlarm = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the System flag.
    /// </summary>
    public static bool RuntimeLoggerSourceSystem
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceSystem;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceSystem)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceSystem = value;

            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }

    /// <summary>
    /// Same pattern, applied to the Service flag. It is the last individual source handled by a
    /// static property here. The Extra flags are only cleared in bulk by the All setter.
    /// </summary>
    public static bool RuntimeLoggerSourceService
    {
        get
        {
            if (CurrentProjectSetting == null)
                return false;

            return CurrentProjectSetting.RuntimeLoggerSourceService;
        }
        set
        {
            if (value == CurrentProjectSetting.RuntimeLoggerSourceService)
                return;

            CurrentProjectSetting.RuntimeLoggerSourceService = value;

            // As in the other sources, this is the only place where an individual source changes
            // All, and only in the direction of turning it off.
            if (value)
                RuntimeLoggerSourceAll = false;

            saveProjectSettings();
        }
    }
}
