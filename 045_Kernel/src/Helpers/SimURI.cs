/*
 * Exposes a simulated communication address as editable settings kept in two colon-separated
 * strings from the base class. Group holds the simulation type name and the sample count, and Item
 * holds the frequency and the linear-return and paused flags. SamplesString and FrequencyString
 * check typed text against each other and keep the raw text even when it is invalid. They write
 * the number into Group or Item only when it passes, and otherwise set Error and log it. Error
 * drives BorderThickness, and each change is announced through SetChanged.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System;
using System.ComponentModel;

namespace Kernel.Helpers
{
    public class SimURI : CommURI, ISimURI
    {
        /// <summary>
        /// Lower bounds for the sample count, for the integer quotient Frequency / Samples, and for
        /// the frequency when the type is RandomNumbers.
        /// </summary>
        private const int MIN_SAMPLES = 3;
        private const int MIN_PERIOD = 500;
        private const int MIN_FREQUENCY = 500;

        private string _Error;
        /// <summary>
        /// Raw text as last typed, which may be invalid, while the last valid number stays in Group
        /// or Item.
        /// </summary>
        private string _SamplesString = "";
        private int _Samples;
        private string _FrequencyString = "";
        private int _Frequency;

        public SimURI(string uri) : base(uri)
        {
            // Seeds the text fields from the parsed values, so a zero sample count or frequency
            // shows the defaults 10 and 10000.
            _SamplesString = Samples.ToString();
            _FrequencyString = Frequency.ToString();
        }

        public SimulationType SimType
        {
            get
            {
                string simType = StringLine.GetElement(Group, 0, ':');

                // A missing type name means Linear; any other name must match a SimulationType
                // member, because Enum.Parse throws otherwise.
                if (string.IsNullOrEmpty(simType))
                    return SimulationType.Linear;

                return (SimulationType)Enum.Parse(typeof(SimulationType), simType);
            }
            set
            {
                if (SimType != value)
                {
                    string oldSimType = Group;
                    Group = StringLine.SetElement(Group, 0, value.ToString(), ':');

                    // Leaving RandomNumbers resets Frequency and Samples to 10000 and 10 through
                    // their setters, which update the backing fields and notify.
                    switch (oldSimType.Split(':')[0])
                    {
                        case "RandomNumbers":
                            Frequency = 10000;
                            Samples = 10;
                            break;
                    }

                    SetChanged(nameof(SimType));
                }
            }
        }
        /// <summary>
        /// A non-empty Error gives a border of 1 and no error gives 0; both text setters
        /// re-announce this after every attempt.
        /// </summary>
        public int BorderThickness => string.IsNullOrEmpty(_Error) ? 0 : 1;

        [Browsable(false)]
        public string Error
        {
            get => _Error;
            set
            {
                if (_Error != value)
                {
                    _Error = value;
                    SetChanged(nameof(Error));
                }
            }
        }
        public string SamplesString
        {
            get => _SamplesString;
            set
            {
                if (RegularExpressions.NumericSintax.IsMatch(value))
                {
                    if (int.TryParse(value, out int num))
                    {
                        // The ratio uses integer division: with Frequency 10000, 20 samples gives
                        // 500 and passes, while 21 gives 476 and fails. It runs only when num is 3
                        // or more, so it never divides by zero.
                        if (num < MIN_SAMPLES)
                            Error = string.Format(StringTable.Communication_SineSamples_Error, MIN_SAMPLES);
                        else if (Frequency / num < MIN_PERIOD)
                            Error = string.Format(StringTable.Communication_Ratio_PeriodSamples_Error, MIN_PERIOD);
                        // Correcto
                        else
                            Error = null;

                        // Error is updated even when the text is unchanged. The text is stored
                        // whether valid or not, while Samples and Group element 1 change only when
                        // it is valid.
                        if (SamplesString != value)
                        {
                            _SamplesString = value;

                            if (string.IsNullOrEmpty(Error))
                            {
                                Samples = num;
                                Group = StringLine.SetElementInt(Group, 1, num, ':');
                            }
                            else
                                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);

                            SetChanged(nameof(SamplesString));
                            // The ratio depends on both fields, so the frequency text is
                            // re-announced as well.
                            SetChanged(nameof(FrequencyString));
                        }
                    }
                    else
                    {
                        // The text matched the numeric pattern but did not parse as int, for
                        // example a value too large for it.
                        Error = StringTable.Communication_Ratio_InvalidMaxValue;
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);
                    }
                }
                else
                {
                    // Empty text reports an undefined value, and any other text that does not
                    // match reports bad syntax.
                    Error = !string.IsNullOrEmpty(value) ? StringTable.Communication_Ratio_InvalidSyntax : StringTable.Communication_Ratio_UndefinedValue;
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);
                }

                SetChanged(nameof(BorderThickness));
            }
        }
        public int Samples
        {
            get
            {
                // The field is refreshed from Group on every read, so Group element 1 decides the
                // value, and a result of 0 falls back to 10.
                _Samples = StringLine.GetElementInt(Group, 1, ':');

                if (_Samples == 0)
                    _Samples = 10;

                return _Samples;
            }
            set
            {
                if (_Samples != value)
                {
                    _Samples = value;
                    SetChanged(nameof(Samples));
                }
            }
        }
        public string FrequencyString
        {
            get => _FrequencyString;
            set
            {
                if (RegularExpressions.NumericSintax.IsMatch(value))
                {
                    if (int.TryParse(value, out int num))
                    {
                        // RandomNumbers needs only the minimum frequency. Other types need at
                        // least 1 and a quotient Frequency / Samples of 500 or more: 5000 over 10
                        // samples passes, 4000 over 10 fails.
                        if (SimType == SimulationType.RandomNumbers)
                        {
                            // Fuera de rango
                            if (num < MIN_FREQUENCY)
                                Error = string.Format(StringTable.Communication_RandomFrequency_Error, MIN_FREQUENCY);
                            else
                                Error = null;
                        }
                        else if (num < 1)
                            Error = StringTable.Communication_Ratio_InvalidValue;
                        else if (num / Samples < MIN_PERIOD)
                            Error = string.Format(StringTable.Communication_Ratio_PeriodSamples_Error, MIN_PERIOD);
                        else
                            Error = null;

                        if (FrequencyString != value)
                        {
                            _FrequencyString = value;

                            if (!string.IsNullOrEmpty(Error))
                                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);
                            else
                            {
                                Frequency = num;
                                // The frequency is stored in Item element 0, while the sample
                                // count goes to Group.
                                Item = StringLine.SetElementInt(Item, 0, num, ':');
                            }

                            SetChanged(nameof(FrequencyString));
                            SetChanged(nameof(SamplesString));
                        }
                    }
                    else
                    {
                        Error = StringTable.Communication_Ratio_InvalidMaxValue;
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);
                    }
                }
                else
                {
                    Error = !string.IsNullOrEmpty(value) ? StringTable.Communication_Ratio_InvalidSyntax : StringTable.Communication_Ratio_UndefinedValue;
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Error);
                }

                SetChanged(nameof(BorderThickness));
            }
        }
        public int Frequency
        {
            get
            {
                // Read from Item element 0 on every call, and a result of 0 falls back to 10000.
                _Frequency = StringLine.GetElementInt(Item, 0, ':');

                if (_Frequency == 0)
                    _Frequency = 10000;

                return _Frequency;
            }
            set
            {
                if (_Frequency != value)
                {
                    _Frequency = value;
                    SetChanged(nameof(Frequency));
                }
            }
        }
        public bool ApplyLinearReturn
        {
            get => StringLine.GetElementInt(Item, 1, ':') > 0;
            set
            {
                // The old value is compared before writing because the setter always rewrites Item
                // element 1 as 1 or 0 but notifies only on a real change. Any positive stored
                // value reads as true.
                bool change = ApplyLinearReturn != value;

                Item = StringLine.SetElementInt(Item, 1, value ? 1 : 0, ':');

                if (change)
                    SetChanged(nameof(ApplyLinearReturn));
            }
        }
        public bool Paused
        {
            get => StringLine.GetElementInt(Item, 2, ':') > 0;
            set
            {
                // Same pattern as ApplyLinearReturn, applied to Item element 2.
                bool change = Paused != value;

                Item = StringLine.SetElementInt(Item, 2, value ? 1 : 0, ':');

                if (change)
                    SetChanged(nameof(Paused));
            }
        }
    }
}
