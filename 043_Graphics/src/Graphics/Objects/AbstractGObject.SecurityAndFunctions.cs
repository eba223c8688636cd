using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject
    {
        #region Properties

        /// <summary>
        /// Gets a reference object about this object
        /// </summary>
        public EditorReference GetEditorReference()
        {
            string nameValue = (Name != null) ? Name.Text : String.Empty;
            return new GraphicEditorReference(nameValue, null);
        }

        #region LocalSecurity

        /// <summary>
        /// Gets or sets the document security 
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [HidePropertyAttribute]
        public virtual IGraphicSecurity ParentSecurity
        {
            get { return m_ParentSecurity; }
            set { m_ParentSecurity = value; }
        }

        /// <summary>
        /// Configure to execute implicit Esign Window
        /// </summary>
        [AttributeDisplayName("DisplayName_CanDoAction")]
        [AttributeCategory("Category_Security")]
        [OrderCategory(100)]
        [AttributeDescription("Description_CanDoAction")]
        public LocalSecurityConfig CanEditDoAction
        {
            get { return m_oCanEditDoActionPermissions; }
        }

        /// <summary>
        /// Configure to execute explicit Esign Window
        /// </summary>
        [AttributeCategory("Category_Security")]
        [OrderCategory(101)]
        [AttributeDescription("Description_CanEsign")]
        [AttributeDisplayName("DisplayName_CanEsign")]
        [AttributeTooltip("PropertyGrid_Security_CanESign")]
        public LocalSecurityConfig CanEsign
        {
            get { return m_oCanEsignPermissions; }
        }
        #endregion

        #region Information
        /// <summary>
        /// ZIndex is the index value in the Z-coordinate, Z-Order in which is the item located in the document.
        /// </summary>
        [AttributeDisplayName("DisplayName_ZIndex")]
        [AttributeTooltip("PropertyGrid_Info_Z-Index")]
        [AttributeDescription("Description_ZIndex")]
        [Order(6)]
        [OrderCategory(CategoryIndex.Info)]
        [AttributeCategory("Category_Info")]
        public int ZIndex
        {
            get
            {
                if (ParentDocument != null)
                {
                    // The live position in the parent document takes precedence; the cached value
                    // is used only when there is no document or IndexOf reports a negative result
                    // for this object.
                    int index = ParentDocument.Items.IndexOf(this);
                    if (index >= 0)
                    {
                        return index;
                    }
                }
                return selectedIndex;
            }
            set
            {
                // Change notification is raised only on a real change, so assigning the same value
                // twice raises nothing.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    SetChanged("ZIndex");
                }
            }
        }

        /// <summary>
        /// Update the ZIndex value always, do not permite to get the ZIndex value from the cache
        /// </summary>
        public void RefreshZIndex()
        {
            // Reading ZIndex here returns the document position when one exists, so the cache is
            // overwritten with it and a notification is always raised, even when the value did not
            // change.
            selectedIndex = ZIndex;
            SetChanged("ZIndex");
        }

        #endregion

        #region Functions
        /// <summary>
        /// Determines the ability of the user to edit or do an action in the object.
        /// </summary>
        /// <param name="profileName">Specifies the profile name.</param>
        /// <returns>Returns true if the user could edit or do an action in the object with the specified profile name, if not; returns false.</returns>
        public bool GetCanDoAction(string profileName)
        {
            // Dashboard, browser and video player objects always allow actions, and their stored
            // permissions are never read.
            if (this is GDashboard || this is GBrowserCtrl)
            {
                return true;
            }

            if (this is GVideoPlayer)
            {
                return true;
            }

            // The object's own permission list replaces the handler's list only when both have the
            // same number of entries; otherwise the handler's list is used, so a stored list that
            // has gone out of step with the profiles is ignored.
            List<PermissionConfig> docSecurity = PermissionHandler.getCanEditDoActionPermissions(this);
            if (CanEditDoAction != null && CanEditDoAction.PermissionSource != null
                && CanEditDoAction.PermissionSource.Count == docSecurity.Count)
            {
                docSecurity = CanEditDoAction.PermissionSource;
            }

            foreach (PermissionConfig permission in docSecurity)
            {
                // Profile names are matched without regard to case or surrounding spaces, so "
                // operator" and "OPERATOR" select the same entry. A null profileName throws here,
                // once the list is not empty.
                if (permission.ProfileName.ToUpper().Trim().Equals(profileName.ToUpper().Trim()))
                {
                    return permission.IsPermissionTrue;
                }
            }

            // A profile with no matching entry is refused.
            return false;
        }

        /// <summary>
        /// Sets the specified permission flag for the specified profile name.
        /// </summary>
        /// <param name="profileName">Specifies the profile name.</param>
        /// <param name="permission">Specifies the permission flag.</param>
        public void SetCanDoAction(string profileName, bool permission)
        {
            List<PermissionConfig> docSecurity = null;

            // Dashboard, browser and video player objects ignore the request, which matches the
            // fixed true returned by GetCanDoAction.
            if (this is GDashboard || this is GBrowserCtrl)
            {
                return;
            }

            if (this is GVideoPlayer)
            {
                return;
            }

            // Without a security config there is nowhere to store the change, so nothing is
            // updated.
            if (CanEditDoAction == null)
            {
                return;
            }

            docSecurity = PermissionHandler.getCanEditDoActionPermissions(this);
            if (CanEditDoAction.PermissionSource != null
                && CanEditDoAction.PermissionSource.Count == docSecurity.Count)
            {
                docSecurity = CanEditDoAction.PermissionSource;
            }

            // Only the first matching profile is changed; a name with no entry leaves every flag
            // as it was, yet the list is still written back below.
            foreach (PermissionConfig permissionConfig in docSecurity)
            {
                if (permissionConfig.ProfileName.ToUpper().Trim().Equals(profileName.ToUpper().Trim()))
                {
                    permissionConfig.IsPermissionTrue = permission;
                    break;
                }
            }
            // The flag is set before the source is reassigned and refreshed, so the config accepts
            // the list and rebuilds its items from it.
            CanEditDoAction.canUpdateSource = true;
            CanEditDoAction.PermissionSource = docSecurity;
            CanEditDoAction.UpdateItemsSource();

            // Components that depend on the edit and action permission are updated after the
            // config holds the new list.
            UpdateEditDoActionComponents();

            return;
        }

        /// <summary>
        /// Determines whether the e-signature applies to the specified profile name.
        /// </summary>
        /// <param name="profileName">Specifies the profile name.</param>
        /// <returns>Returns true if the e-signature permission is set for the profile name, if not; returns false.</returns>
        public bool GetCanESign(string profileName)
        {
            List<PermissionConfig> docESignSecurity;

            if (this is GDashboard || this is GBrowserCtrl)
            {
                return true;
            }

            if (this is GVideoPlayer)
            {
                return true;
            }

            // The same rule as GetCanDoAction applies: the object's list is used only when its
            // count equals the handler's list.
            docESignSecurity = PermissionHandler.getCanEsignPermissions(this);
            if (CanEsign != null && CanEsign.PermissionSource != null
                && CanEsign.PermissionSource.Count == docESignSecurity.Count)
            {
                docESignSecurity = CanEsign.PermissionSource;
            }

            foreach (PermissionConfig permission in docESignSecurity)
            {
                if (permission.ProfileName.ToUpper().Trim().Equals(profileName.ToUpper().Trim()))
                {
                    return permission.IsPermissionTrue;
                }
            }
            // A profile with no matching entry needs no e-signature.
            return false;
        }

        /// <summary>
        /// Sets the specified permission for the specified profile name.
        /// </summary>
        /// <param name="profileName">Specifies the profile name.</param>
        /// <param name="permission">Specifies the permission flag.</param>
        public void SetCanESign(string profileName, bool permission)
        {
            List<PermissionConfig> docESignSecurity = null;

            if (this is GDashboard || this is GBrowserCtrl)
            {
                return;
            }

            if (this is GVideoPlayer)
            {
                return;
            }

            if (CanEsign == null)
            {
                return;
            }

            docESignSecurity = PermissionHandler.getCanEsignPermissions(this);
            if (CanEsign.PermissionSource != null
                && CanEsign.PermissionSource.Count == docESignSecurity.Count)
            {
                docESignSecurity = CanEsign.PermissionSource;
            }

            foreach (PermissionConfig permissionConfig in docESignSecurity)
            {
                if (permissionConfig.ProfileName.ToUpper().Trim().Equals(profileName.ToUpper().Trim()))
                {
                    permissionConfig.IsPermissionTrue = permission;
                    break;
                }
            }
            // Unlike SetCanDoAction, no dependent components are updated after an e-signature
            // change.
            CanEsign.canUpdateSource = true;
            CanEsign.PermissionSource = docESignSecurity;
            CanEsign.UpdateItemsSource();
            return;

        }
        #endregion

        #region ANY

        /// <summary>
        /// Determines the parent document in which the object is located.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public GDocument ParentDocument
        {
            // The parent document is the security parent cast to GDocument, so it is null whenever
            // the security parent is some other kind of IGraphicSecurity.
            get { return m_ParentSecurity as GDocument; }
        }

        /// <summary>
        /// Determines the parent group in which the object is located.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public GGrouping ParentGroup
        {
            get { return grouping; }
            set { grouping = value; }
        }

        /// <summary>
        /// Determines the document's unit in which the object is located.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ILogicalUnit DocumentUnit
        {
            get
            {
                if (ParentDocument != null)
                {
                    // The unit comes from the parent document; an object with no document has no
                    // unit.
                    return ParentDocument.getDocumentUnit();
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Is called in GInternalFrame after LoadAfter
        /// </summary>
        public virtual void ResetFunctionNames() { }

        public virtual void InitializeFunctionCode()
        {
           
        }
        #endregion
    }

}
