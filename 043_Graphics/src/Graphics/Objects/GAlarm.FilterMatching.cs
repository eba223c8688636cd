/*
 * Filters alarm view-model rows against the alarm object's keyed criteria. Contains walks the
 * Criteria pairs and sends each recognised key (status, tag, group, type, priority) to a matcher,
 * rejecting the item as soon as one matcher fails. Each matcher accepts either a single value or a
 * list, and a list matches when any of its entries does. Group matching either compares the alarm
 * event's group text or, when there is no event, resolves group names into tag lists through a
 * cache held in the _alert field across calls.
 */
namespace Graphics.Objects
{
    #region using

    using ConfigSuite.AttributeHelper;
    using Graphics.Objects.ViewModel;
    using Kernel.Alarm;
    using Kernel.Tag;
    using Memento;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using TagsGroupEditor.Util;

    #endregion using

    /// <summary>
    /// Represents alarm object in graphics space
    /// </summary>
    public partial class GAlarm :
        AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
    {
        #region Property

        /// <summary>
        /// Determines whether the item satisfies every filter criterion
        /// </summary>
        public bool Contains( object myItem )
        {
            // An object that is not an alarm becomes null here. Most matchers then reject it, but
            // priority lets a null item through whenever the value parses as an integer.
            ViewModel.VMAlarm item = myItem as ViewModel.VMAlarm;
            if ( this.Criteria == null )
            {
                return true;
            }

            // While KeepSearching is set, every item passes regardless of the criteria.
            if ( this.KeepSearching )
            {
                return true;
            }

            // Criteria combine with AND, so every recognised condition must pass. A pair with a
            // null key or a null value is skipped rather than failing the item.
            foreach ( var condition in this.Criteria )
            {
                if ( condition.Key == null )
                {
                    continue;
                }
                if ( condition.Value == null )
                {
                    continue;
                }

                // Keys compare case-insensitively. A key outside the five cases below falls
                // through the switch and neither passes nor rejects the item.
                string key = condition.Key.ToLower();
                switch ( key )
                {
                    case "status":
                        {
                            if ( !this.MatchesAlarmState( item, condition.Value ) )
                            {
                                return false;
                            }

                            break;
                        }

                    case "tag":
                        {
                            if ( !this.MatchesTagName( item, condition.Value ) )
                            {
                                return false;
                            }

                            break;
                        }

                    case "group":
                        {
                            if ( !this.MatchesGroup( item, condition.Value ) )
                            {
                                return false;
                            }

                            break;
                        }

                    case "type":
                        {
                            if ( !this.MatchesAlarmType( item, condition.Value ) )
                            {
                                return false;
                            }

                            break;
                        }

                    case "priority":
                        {
                            if ( !this.MatchesPriority( item, condition.Value ) )
                            {
                                return false;
                            }

                            break;
                        }
                }
            }
            return true;
        }

        private bool MatchesTagName( Graphics.Objects.ViewModel.VMAlarm a, object b )
        {
            if ( a == null )
            {
                return false;
            }
            if ( a.TagName == null )
            {
                return false;
            }

            // For a list, each entry is trimmed the same way, and any single match is enough.
            IList<object> lst = b as IList<object>;
            if ( lst != null )
            {
                string tagName = a.TagName.Trim().TrimStart( '@' );
                return lst.Any( ( p ) =>
                {
                    string tmp = p.ToString().Trim().TrimStart( '@' );
                    // For example, alarm tag "@Pump1" and list entry " pump1 " both reduce to
                    // "Pump1" and "pump1", which match ignoring case.
                    return tagName.Equals( tmp, StringComparison.InvariantCultureIgnoreCase );
                } );
            }

            string display = b.ToString();
            // A blank single value matches nothing, whereas a null value is skipped in Contains
            // and rejects nothing.
            if ( string.IsNullOrWhiteSpace( display ) )
            {
                return false;
            }
            display = display.Trim().TrimStart( '@' );
            string name = a.TagName.Trim().TrimStart( '@' );
            return display.Equals( name, StringComparison.InvariantCultureIgnoreCase );
        }

        private bool MatchesGroup( Graphics.Objects.ViewModel.VMAlarm a, object b )
        {
            if ( a == null )
            {
                return false;
            }

            // When an event is attached, the group test uses the event's own group text instead of
            // resolving group membership.
            if ( a.Event != null )
            {
                IList<object> groupNames = b as IList<object>;
                if ( groupNames != null )
                {
                    // Each non-null list entry goes back through this method, so the list passes
                    // if any one group name matches.
                    return groupNames.FirstOrDefault( p => p != null && this.MatchesGroup( a, p ) ) != null;
                }

                // An event with no group text passes any group filter.
                if ( a.Event.GroupString != null )
                {
                    // Whole lowercased strings are compared, so "Boilers" matches "boilers" but
                    // not "Boiler".
                    if ( a.Event.GroupString.ToLower() != b.ToString().ToLower() )
                    {
                        return false;
                    }
                }
                return true;
            }

            // The cache maps a lowercase group name to that group's tag names. It is created on
            // first use and kept for later calls.
            if ( this._alert == null )
            {
                this._alert = new Dictionary<string, List<string>>();
            }

            // A single value is wrapped so that the loop below treats it like a one-entry list.
            IList<object> groups = b as IList<object>;
            if ( groups == null )
            {
                groups = new List<object>();
                groups.Add( b.ToString() );
            }
            List<string> alltags = null;
            foreach ( var v in groups )
            {
                if ( v == null )
                {
                    continue;
                }
                List<string> tags;
                string key = v.ToString().ToLower();
                if ( !this._alert.TryGetValue( key, out tags ) )
                {
                    // Tags come from the viewer tag manager while it is running, otherwise from
                    // the group utility. Either result, null included, is stored and reused for
                    // that key without asking the source again.
                    if ( ViewerTagManager.IsRunning )
                    {
                        tags = ViewerTagManager.GetTagsFromGroup( key );
                    }
                    else
                    {
                        tags = TagsGroupUtil.GetTagsFromGroup( key, false );
                    }
                    this._alert.Add( key, tags );
                }
                if ( tags != null )
                {
                    if ( alltags == null )
                    {
                        alltags = new List<string>();
                    }
                    // Tags from all requested groups are pooled, so membership in any one group is
                    // enough.
                    alltags.AddRange( tags );
                }
            }
            // If the groups resolve to no tags at all, the item is rejected.
            if ( alltags == null )
            {
                return false;
            }
            if ( alltags.Count == 0 )
            {
                return false;
            }

            // The alarm's tag name is trimmed, stripped of leading '@' and lowercased before it is
            // compared with each pooled tag.
            return alltags.FirstOrDefault( p => p.ToLower() == a.TagName.Trim().TrimStart( '@' ).ToLower() ) != null;
        }

        private bool MatchesAlarmType( Graphics.Objects.ViewModel.VMAlarm a, object b )
        {
            if ( a == null )
            {
                return false;
            }
            if ( b == null )
            {
                return false;
            }

            IList<object> lst = b as IList<object>;
            if ( lst != null )
            {
                return lst.FirstOrDefault( p => p != null && this.MatchesAlarmType( a, p ) ) != null;
            }

            AlarmFields existing = a.AlarmType;
            // The AlarmFields value's text is compared with the filter text ignoring case, so the
            // filter must spell the member name.
            if ( existing.ToString().ToLower() != b.ToString().ToLower() )
            {
                return false;
            }

            return true;
        }

        private bool MatchesPriority( Graphics.Objects.ViewModel.VMAlarm a, object b )
        {
            // Unlike the other matchers, a missing priority value passes instead of rejecting.
            if ( b == null )
            {
                return true;
            }

            IList<object> lst = b as IList<object>;
            if ( lst != null )
            {
                return lst.FirstOrDefault( p => p != null && this.MatchesPriority( a, p ) ) != null;
            }

            int priority;
            // Non-numeric text rejects the item. For example, "3" passes an alarm whose
            // PriorityInt is 3, while "high" fails every alarm.
            if ( !int.TryParse( b.ToString(), out priority ) )
            {
                return false;
            }
            // This null check comes after parsing, so a null item passes only when the value is a
            // valid integer.
            if ( a == null )
            {
                return true;
            }
            return priority == a.PriorityInt;
        }
        #endregion Property
    }
}
