using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ConfigSuite.Security;
using System.IO;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Messages;

namespace Kernel.Security
{
    /// <summary>
    /// Define methods to handle the security permissions for used on application 
    /// </summary>
    public abstract class PermissionHandler
    {
        #region Define variables to handle specific permissions (LEGACY)

        private static bool? _securityOff;
        /// <summary>
        /// While true, IsReadOnly returns false regardless of the profile.
        /// </summary>
        public static  bool  IsServerUpdate;
        /// <summary>
        /// While true, IsReadOnly returns false regardless of the profile.
        /// </summary>
        public static  bool IsInitializingTagManager;
        public static  object ServerUpdateLocker = new object();

        #endregion

        #region Define function to determine if the security is turned off

        /// <summary>
        /// Determines if the security is on or off for the current project
        /// </summary>
        /// <returns>Returns true if ssecurity if off, false otherwise</returns>
        public static bool IsSecurityOff(bool forced = false)
        {
            bool bReturn = false;
            try
            {
                // With forced set, only the cached value is consulted and nothing is loaded from
                // the project settings, so before the first unforced call this always answers
                // false.
                if (!forced)
                {
                    if (_securityOff != null)
                    {
                        bReturn = (bool)_securityOff;
                    }
                    else
                    {

                        string secureValue = ConfigSuite.ProjectSettings.ProjectSettingsHandler.SecurityOff;
                        string value       = null;

                        if (!string.IsNullOrEmpty(secureValue))
                        {
                            // The stored setting is encrypted, so it is decrypted before parsing.
                            // When _crypt is null the value stays null, and
                            // Convert.ToBoolean(null) caches false. Text other than "true" or
                            // "false" (any casing) makes Convert.ToBoolean throw; the catch then
                            // reports security as on, and the cache stays null so the next call
                            // reads the setting again.
                            value       = ConfigSuite.Security.PermissionConfig._crypt?.Decrypt(secureValue);
                            _securityOff = Convert.ToBoolean(value);
                        }

                        if (_securityOff != null && (bool)_securityOff)
                        {
                            bReturn = true;
                        }

                    }
                }
                else
                {
                    if (_securityOff != null && (bool)_securityOff)
                    {
                        bReturn = true;
                    }
                }

            }
            catch
            {
                // Any failure while reading, decrypting or parsing the setting reports security as
                // on.
                bReturn = false;
            }
            
            return bReturn;
        }


        #endregion

        #region Define functions to handle security permission of application such as (Redundancy, Open Task manager, read only mode,...)

        /// <summary>
        /// Gets if the permission for editing Do action to the logged user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicObject">The object with the oermission for Edit Do action</param>
        /// <returns>Returns true if the current user has permission to edit do action, false otherwise</returns>
        public static bool CanEditDoAction(IObjectSecurity oGraphicObject)
        {
            return CanEditDoAction(oGraphicObject, SecurityHandler.CurrentProfile);
        }

        /// <summary>
        /// Gets if the permission for editing Do action to the logged user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="localSecurityConfig">The object with the oermission for Edit Do action</param>
        /// <returns>Returns true if the current user has permission to edit do action, false otherwise</returns>
        public static bool CanEditDoAction(LocalSecurityConfig localSecurityConfig)
        {
            return CanEditDoAction(localSecurityConfig, SecurityHandler.CurrentProfile);
        }

        /// <summary>
        /// Gets if the permission for editing Do action to the logged user
        /// <para>It gets the permission from the security level of specific profile if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicObject">The object with the permission for Edit Do action</param>
        /// <param name="currentProfile">The current user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the current user logged</para></param>
        /// <returns>Returns true if the current user has permission to edit do action, false otherwise</returns>
        public static bool CanEditDoAction(IObjectSecurity oGraphicObject, Profile currentProfile)
        {
            //If Permission is not null means the security it is on
            if (currentProfile is not null)
            {
                // Domain profiles and switched-off security grant the action before any per-object
                // entry is looked at.
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                bool? bCanEditDoAction = null;

                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;
                    
                    foreach (Profile oProfile in currentProfile.DependentProfiles)
                    {
                        // Once any dependent profile is granted, later ones are skipped, so one
                        // grant is enough and bAccess stays true.
                        if (bCanEditDoAction != true)
                        {
                            // The object's own entry wins over its parent's. When neither has an
                            // entry for this dependent profile, the result is null, which counts
                            // as no access rather than falling back to the profile default.
                            bCanEditDoAction = oGraphicObject?.CanEditDoAction?.getLocalPermission(oProfile.Id)
                                ?? oGraphicObject?.ParentSecurity?.CanEditDoAction?.getLocalPermission(oProfile.Id);

                            bAccess = bCanEditDoAction ?? false;
                        }
                    }
                    return bAccess;
                }
                else
                {
                    // bCanEditDoAction is still null on this path, so the order is: object entry,
                    // then parent entry, then the profile's own default. With no object at all,
                    // the profile default decides.
                    return oGraphicObject is null ? 
                        currentProfile.CanEditDoAction 
                        :  (bCanEditDoAction ?? oGraphicObject.CanEditDoAction?.getLocalPermission(currentProfile.Id) ?? oGraphicObject.ParentSecurity?.CanEditDoAction?.getLocalPermission(currentProfile.Id) ?? currentProfile.CanEditDoAction);
                }
            }
            else
            {
                // With no current profile, editing is allowed.
                return true;
            }
        }

        /// <summary>
        /// Gets if the permission for editing Do action to the logged user
        /// <para>It gets the permission from the security level of specific profile if security is turned on</para>
        /// </summary>
        /// <param name="oPermissionsObjects">The object with the permission for Edit Do action</param>
        /// <param name="currentProfile">The current user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the current user logged</para></param>
        /// <returns>Returns true if the current user has permission to edit do action, false otherwise</returns>
        public static bool CanEditDoAction(LocalSecurityConfig oPermissionsObjects, Profile currentProfile)
        {
            //If Permission are not null and wuser the profile domain means the security it is on
            if (currentProfile is not null)
            {
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                bool? bCanEditDoAction = null;
                
                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach (Profile oProfile in currentProfile.DependentProfiles)
                    {
                        // A config without a permission table grants every dependent profile,
                        // which ends the loop at once. A table lacking this profile's entry yields
                        // false, not the profile default.
                        bCanEditDoAction = oPermissionsObjects?.Permissions is null ? 
                            true 
                            : oPermissionsObjects.getLocalPermission(oProfile.Id);

                        bAccess = bCanEditDoAction ?? false;

                        if (bCanEditDoAction == true)
                        {
                            // First grant wins; without the break, a later dependent profile would
                            // overwrite bAccess with false.
                            break;
                        }
                    }

                    return bAccess;
                }
                else if(oPermissionsObjects is null)
                {
                    // No config and no dependent profiles means the action is allowed.
                    return true;
                }
                else
                {
                    // bCanEditDoAction is null here, so the table's entry for the profile decides,
                    // else the profile's own default.
                    return oPermissionsObjects.Permissions is null ? true  : (bCanEditDoAction ?? oPermissionsObjects.getLocalPermission(currentProfile.Id) ?? currentProfile.CanEditDoAction);
                }

            }
            else
            {
                // Unlike the IObjectSecurity overload, a null profile denies here.
                return false;
            }
        }

        /// <summary>
        /// Gets if the permission for editing the Esign action to the logged or specified user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicObject">The object with the oermission for Edit Esign action</param>
        /// <returns>Returns true if the current user has permission to edit Esign action, false otherwise</returns>
        public static bool CanEsign(IObjectSecurity oGraphicObject, Profile profile)
        {
            //If Permission is not null means the security it is on
            if (profile is not null)
            {
                if (profile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                bool? bCanEsign = null;

                if (profile.DependentProfiles is not null && profile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach (Profile oProfile in profile.DependentProfiles)
                    {
                        // Only the object's own entry counts for dependent profiles; a missing
                        // entry or missing config gives false for that profile.
                        bCanEsign = oGraphicObject?.CanEsign?.getLocalPermission(oProfile.Id);

                        bAccess = bCanEsign ?? false;

                        if (bCanEsign == true)
                        {
                            // Break on the first grant; otherwise a later profile's false would
                            // replace it.
                            break;
                        }
                    }

                    return bAccess;
                }
                else
                {
                    // When the object has no e-sign config, the action is granted outright and
                    // profile.CanEsign is not consulted. The profile default is only the fallback
                    // when the config exists but has no entry for this profile.
                    return oGraphicObject?.CanEsign is null ? true : (bCanEsign ?? oGraphicObject.CanEsign.getLocalPermission(profile.Id) ?? profile.CanEsign);
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets if the permission for opening an object to the logged user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicDocument">The object with the permission to open</param>
        /// <returns>Returns true if the current user has permission to open the object, false otherwise</returns>
        public static bool CanOpenGraphics(IGraphicSecurity oGraphicDocument)
        {
            return CanOpenGraphics(oGraphicDocument, SecurityHandler.CurrentProfile);
        }

        /// <summary>
        /// Gets if the permission for opening an object to the logged user
        /// <para>It gets the permission from the security level of specific profile if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicDocument">The object with the oermission to open</param>
        /// <param name="currentProfile">The current user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the current user logged</para></param>
        /// <returns>Returns true if the current user has permission to open, false otherwise</returns>
        public static bool CanOpenGraphics(IGraphicSecurity oGraphicDocument, Profile currentProfile)
        {
            //If Permission is not null means the security it is on
            if (currentProfile is not null)
            {
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                bool? bCanOpenGraphics = null;

                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach (Profile oProfile in currentProfile.DependentProfiles)
                    {
                        if (bCanOpenGraphics != true)
                        {
                            LocalSecurityConfig oPc = oGraphicDocument?.CanOpenThisGraphic;
                            bCanOpenGraphics = oGraphicDocument is not null && oPc is not null ?
                                oPc.getLocalPermission(oProfile.Id)
                                : null;

                            // Grants are OR-ed, so a later dependent profile can never clear an
                            // earlier one.
                            bAccess = bAccess || (bCanOpenGraphics ?? false);
                        }
                    }

                    return bAccess;
                    
                }
                else
                {
                    // Without dependents, the document's entry for the profile decides, else the
                    // profile's general open permission. A document without an open config uses
                    // only the profile default.
                    return oGraphicDocument?.CanOpenThisGraphic?.getLocalPermission(currentProfile.Id) ?? currentProfile.CanOpenGraphics;
                }
            }
            else
            {
                // With no profile, opening is allowed.
                return true;
            }
        }

        /// <summary>
        /// Gets if the permission for opening an object to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <param name="sGraphicName">The name or path of the object to check if can be opened</param>
        /// <param name="currentProfile">The specified user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the specified user</para></param>
        /// <returns>Returns true if the specified user has permission to open, false otherwise</returns>
        public static bool CanOpenGraphics(string sGraphicName, Profile currentProfile)
        {
            LocalSecurityConfig permission = null;
            
            bool? bCanOpenGraphics = null;

            //If Permission is not null means the security it is on
            if (currentProfile is not null)
            {
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                // A path that does not exist is refused, but only after domain profiles and
                // switched-off security have already been let through.
                if (!File.Exists(sGraphicName))
                {
                    return false;
                }

                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach (Profile oProfile in currentProfile.DependentProfiles)
                    {
                        if (bCanOpenGraphics != true)
                        {
                            // The file is parsed again for every dependent profile checked until
                            // one is granted. A read or parse failure yields null, which counts as
                            // no access.
                            permission = ReadGraphicSecurityConfig(sGraphicName, "CanOpenThisGraphic");

                            bCanOpenGraphics = permission is not null ?
                                permission.getLocalPermission(oProfile.Id)
                                : null;

                            bAccess = bAccess || (bCanOpenGraphics ?? false);
                        }
                    }
                     
                    return bAccess;

                }
                else
                {
                    // If the file cannot be read, permission is null and the profile's general
                    // open permission decides.
                    permission = ReadGraphicSecurityConfig(sGraphicName, "CanOpenThisGraphic");

                    return permission?.getLocalPermission(currentProfile.Id) ?? currentProfile.CanOpenGraphics;
                }
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// Gets if the permission for close an object to the logged user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicDocument">The object with the permission to close</param>
        /// <returns>Returns true if the current user has permission to close the object, false otherwise</returns>
        public static bool CanCloseGraphics(IGraphicSecurity oGraphicDocument)
        {
            return CanCloseGraphics(oGraphicDocument, SecurityHandler.CurrentProfile);
        }

        /// <summary>
        /// Gets if the permission for close an object to the logged user
        /// <para>It gets the permission from the security level of current project if security is turned on</para>
        /// </summary>
        /// <param name="sGraphicName">The name or path of the object to check if can be closed</param>
        /// <returns>Returns true if the current user has permission to close, false otherwise</returns>
        public static bool CanCloseGraphics(string sGraphicName)
        {
            return CanCloseGraphics(sGraphicName, SecurityHandler.CurrentProfile);
        }

        /// <summary>
        /// Gets if the permission for close an object to the logged user
        /// <para>It gets the permission from the security level of specific profile if security is turned on</para>
        /// </summary>
        /// <param name="oGraphicDocument">The object with the permission to close</param>
        /// <param name="currentProfile">The current user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the current user logged</para></param>
        /// <returns>Returns true if the current user has permission to close, false otherwise</returns>
        public static bool CanCloseGraphics(IGraphicSecurity oGraphicDocument, Profile currentProfile)
        {
            //If Permission are not null and wuser the profile domain means the security it is on
            if (currentProfile is not null)
            {
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                bool? bReturn = null;
                
                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach(Profile oProfile in currentProfile.DependentProfiles)
                    {
                        // Once granted, later dependent profiles are skipped, so bAccess keeps the
                        // first true.
                        if (bReturn != true)
                        {
                            bReturn = oGraphicDocument?.CanCloseThisGraphic?.getLocalPermission(oProfile.Id);

                            bAccess = bReturn ?? false;
                        }
                    }

                    return bool.Parse(bAccess.ToString());

                }
                else if (oGraphicDocument is not null && oGraphicDocument.CanCloseThisGraphic is not null)
                {
                    // The document's entry wins; when it has none for this profile, the profile's
                    // general close permission decides.
                    return oGraphicDocument.CanCloseThisGraphic.getLocalPermission(currentProfile.Id) ?? currentProfile.CanCloseGraphics;
                }
                else
                {
                    return currentProfile.CanCloseGraphics;
                }
            }

            // A null profile denies closing, while the open checks allow it with no profile.
            return false;
        }

        /// <summary>
        /// Gets if the permission for close an object to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <param name="sGraphicName">The name or path of the object to check if can be closed</param>
        /// <param name="currentProfile">The specified user profile 
        /// <para>This information will be used to get file permissions based on the VIEW by the specified user</para></param>
        /// <returns>Returns true if the specified user has permission to close, false otherwise</returns>
        public static bool CanCloseGraphics(string sGraphicName, Profile currentProfile)
        {
            LocalSecurityConfig oPermission = null;

            bool? bReturn = null;

            //If Permission is not null means the security it is on
            if (currentProfile is not null)
            {
                if (currentProfile.IsDomainProfile || IsSecurityOff())
                {
                    return true;
                }

                // A missing file is refused only after domain profiles and switched-off security
                // have been let through.
                if (!File.Exists(sGraphicName))
                {
                    return false;
                }

                if (currentProfile.DependentProfiles is not null && currentProfile.DependentProfiles.Count > 0)
                {
                    bool bAccess = false;

                    foreach (Profile profile in currentProfile.DependentProfiles)
                    {
                        if (bReturn != true)
                        {
                            // Re-read on each dependent profile until one is granted; a failed
                            // read counts as no access.
                            oPermission = ReadGraphicSecurityConfig(sGraphicName, "CanCloseThisGraphic");

                            bReturn = oPermission is not null ?
                                oPermission.getLocalPermission(profile.Id) 
                                : null;

                            bAccess = bReturn ?? false;
                        }
                    }

                    return bool.Parse(bAccess.ToString());

                }
                else
                {
                    // If the file cannot be read, the profile's general close permission decides.
                    oPermission = ReadGraphicSecurityConfig(sGraphicName, "CanCloseThisGraphic");

                    return oPermission?.getLocalPermission(currentProfile.Id) ?? currentProfile.CanCloseGraphics;
                }
            }

            // A null profile denies closing.
            return false;
        }
        
        /// <summary>
        /// Gets if the permission for starting application to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <returns>Returns true if the current user has permission to start the application.</returns>
        public static bool CanStartApp()
        {
            if (IsSecurityOff())
            {
                return true;
            }

            // With security on but no current profile, starting is allowed. Otherwise the
            // profile's dependent-profile helper decides.
            return SecurityHandler.CurrentProfile is not null ? SecurityHandler.CurrentProfile.GetDependentCanStartApp() : true;
        }

        /// <summary>
        /// Gets if the permission for shutdown application to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <returns>Returns true if the current user has permission to shutdown the application, false otherwise.</returns>
        public static bool CanShutdownApp()
        {
            if (IsSecurityOff())
            {
                return true;
            }

            // Same rule as start: no profile means shutdown is allowed.
            return SecurityHandler.CurrentProfile is not null ? SecurityHandler.CurrentProfile.GetDependentCanShutdownApp() : true;
        }


        /// <summary>
        /// Gets if the permission for open the task manager to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <returns>Returns true if the current user has permission for open the task manager, false otherwise.</returns>
        public static bool CanOpenTaskManager()
        {
            if (IsSecurityOff())
            {
                return true;
            }

            // No profile means the task manager may be opened.
            return SecurityHandler.CurrentProfile is not null? SecurityHandler.CurrentProfile.GetDependentCanOpenTaskManager() : true;
        }

        /// <summary>
        /// Gets if the permission for switch tasks to the specified profile
        /// <para>It gets the permission from the security level of specified profile if security is turned on</para>
        /// </summary>
        /// <returns>Returns true if the current user has permission for switch tasks.</returns>
        public static bool CanSwitchTask()
        {
            // This is checked before IsSecurityOff, so with no profile this call never loads the
            // security setting.
            if (SecurityHandler.CurrentProfile is null)
            {
                return true;
            }
            
            return IsSecurityOff() ? true : SecurityHandler.CurrentProfile.GetDependentCanSwitchTask();
        }

        /// <summary>
        /// Gets if the application is running under read only mode
        /// <para>It gets the permission from the security level of specified project profile if security is turned on</para>
        /// </summary>
        /// <returns>Returns true if the current user has read only mode, false otherwise</returns>
        public static bool IsReadOnly()
        {
            // These bypasses are tested ahead of the profile. Runtime mode, tag manager
            // initialization, a server update and the redundancy server all run writable whatever
            // the profile says.
            if (Program.IsRuntime || IsInitializingTagManager)
            {
                return false;
            }
            else if (IsServerUpdate)
            {
                return false;
            }
            else if (RedundancyHelper.IsRedundancyServer)
            {
                return false;
            }
            else if (IsSecurityOff())
            {
                return false;
            }
            else if (!(SecurityHandler.CurrentProfile?.GetDependentIsReadOnly() ?? false))
            {
                return false;
            }

            // The warning is logged on every call that returns true, so frequent callers repeat it
            // in the log.
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Security, StringTable.Security_ReadOnly_Error);

            return true;
        }

        #endregion

        #region Define General Permissions

        /// <summary>
        /// Gets the list of permissions that an Object will have for EditDoAction permission (if an object is defined for the project setting and the object)
        /// </summary>
        /// <param name="oGraphicObject">The object to compare the permissions</param>
        /// <returns>Returns the list of permissions that an object will have for EditDoAction permission</returns>
        public static List<PermissionConfig> getCanEditDoActionPermissions(IObjectSecurity oGraphicObject)
        {
            // The list starts from the project-wide permissions, or empty when no project setting
            // is loaded.
            List<PermissionConfig> oReturned = ProjectSettingsHandler.CurrentProjectSetting != null ? ProjectSettingsHandler.CurrentProjectSetting.getCanEditDoActionPermissions() : new List<PermissionConfig>();

            if (oGraphicObject is not null)
            {
                // The parent screen's entries are passed to the list before the object's own. The
                // two calls differ in the flag and in the location tag, Screen versus Object.
                oGraphicObject.ParentSecurity?.CanEditDoAction?.getPermissions(ref oReturned, true, EPermissionLocation.Screen);
                oGraphicObject.CanEditDoAction?.getPermissions(ref oReturned, false, EPermissionLocation.Object);
            }
            
            return oReturned;
        }

        /// <summary>
        /// Gets the list of permissions that an Object will have for CanEsignCommand permission (if an object is defined for the project setting and the object)
        /// </summary>
        /// <param name="oGraphicObject">The object to compare the permissions</param>
        /// <returns>Returns the list of permissions that an object will have for CanEsignCommand permission</returns>
        public static List<PermissionConfig> getCanEsignPermissions(IObjectSecurity oGraphicObject)
        {
            List<PermissionConfig> oReturned = ProjectSettingsHandler.CurrentProjectSetting != null ? ProjectSettingsHandler.CurrentProjectSetting.getCanEsignPermissions() : new List<PermissionConfig>();

            if (oGraphicObject is not null)
            {
                // Only the object's own e-sign entries are added; unlike the edit list, no parent
                // screen entries are consulted.
                oGraphicObject.CanEsign?.getPermissions(ref oReturned, false, EPermissionLocation.Object);
            }

            return oReturned;
        }
        #endregion
        
        #region Define Graphic Permissions

        /// <summary>
        /// Gets the list of permissions that a File will have for EditDoAction permission (if an object is defined for the project setting and the object)
        /// </summary>
        /// <param name="oGraphicDocument">The object to compare the permissions</param>
        /// <returns>Returns the list of permissions that a File will have for EditDoAction permission</returns>
        public static List<PermissionConfig> getCanEditDoActionPermissions(IGraphicSecurity oGraphicDocument)
        {
            List<PermissionConfig> oReturned = ProjectSettingsHandler.CurrentProjectSetting != null ? ProjectSettingsHandler.CurrentProjectSetting.getCanEditDoActionPermissions() : new List<PermissionConfig>();

            if (oGraphicDocument is not null)
            {
                // Document-level entries are tagged with the Screen location.
                oGraphicDocument.CanEditDoAction?.getPermissions(ref oReturned, false, EPermissionLocation.Screen);
            }

            return oReturned;
        }


        /// <summary>
        /// Gets the list of permissions that a File will have for CanOpenGraphics permission (if an object is defined for the project setting and the object)
        /// </summary>
        /// <param name="oGraphicDocument">The object to compare the permissions</param>
        /// <returns>Returns the list of permissions that a File will have for CanOpenGraphics permission</returns>
        public static List<PermissionConfig> getCanOpenGraphicsPermissions(IGraphicSecurity oGraphicDocument)
        {
            List<PermissionConfig> oReturned = ProjectSettingsHandler.CurrentProjectSetting != null ? ProjectSettingsHandler.CurrentProjectSetting.getCanOpenGraphicsPermissions() : new List<PermissionConfig>();

            if (oGraphicDocument is not null)
            {
                oGraphicDocument.CanOpenThisGraphic?.getPermissions(ref oReturned, false, EPermissionLocation.Screen);
            }

            return oReturned;
        }

        /// <summary>
        /// Gets the list of permissions that a File will have for CanCloseGraphics permission (if an object is defined for the project setting and the object)
        /// </summary>
        /// <param name="oGraphicDocument">The object to compare the permissions</param>
        /// <returns>Returns the list of permissions that a File will have for CanCloseGraphics permission</returns>
        public static List<PermissionConfig> getCanCloseGraphicsPermissions(IGraphicSecurity oGraphicDocument)
        {
            List<PermissionConfig> oReturned = ProjectSettingsHandler.CurrentProjectSetting != null ? ProjectSettingsHandler.CurrentProjectSetting.getCanCloseGraphicsPermissions() : new List<PermissionConfig>();

            if (oGraphicDocument is not null)
            {
                oGraphicDocument.CanCloseThisGraphic?.getPermissions(ref oReturned, false, EPermissionLocation.Screen);
            }

            return oReturned;
        }

        #endregion

        /// <summary>
        /// Reads the security configuration from a graphic element
        /// </summary>
        /// <param name="sGraphicFilePath">The graphic element file path</param>
        /// <param name="sPermissionType">Name of the property to read</param>
        /// <returns>The security configuration of the graphic element</returns>
        public static LocalSecurityConfig ReadGraphicSecurityConfig(string sGraphicFilePath, string sPermissionType)
        {
            LocalSecurityConfig xReturned = null;

                try
                {
                    var element = System.Xml.Linq.XDocument.Load(sGraphicFilePath);

                    #region Define variables to Xml deserialize

                    XNamespace serialization = "ConfigSuite.Security";
                    XNamespace serializationArray = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

                    // The match is on local name only, so an element of that name in any namespace
                    // and at any depth counts. FirstOrDefault below keeps only the first match.
                    var element1 = element.Descendants().Where(element => element.Name.LocalName == sPermissionType);
                    // A pair whose Key or Value element is missing converts to key 0 or value
                    // false, because Convert.ToInt64 and Convert.ToBoolean turn null into 0 and
                    // false. Text that does not parse throws and ends in the catch.
                    var data = element1.Select(element =>
                    new
                    {
                        Type = element.Element(serialization + "Type")?.Value,
                        Permissions = element.Descendants(serializationArray + "KeyValueOflongboolean")
                        .Select(childElement => new
                        {
                            Key = Convert.ToInt64(childElement.Element(serializationArray + "Key")?.Value),
                            Value = Convert.ToBoolean(childElement.Element(serializationArray + "Value")?.Value)
                        })
                        .ToList()
                    })
                    .FirstOrDefault();

                    // No element with that name leaves null, which callers treat as having no
                    // per-graphic rule.
                    if (data != null)
                    {
                        var permissionsList = new LocalSecurityConfig();

                        foreach (var kvp in data.Permissions)
                        {
                            // If Add rejects a repeated key, the exception goes to the catch below
                            // and the method returns null rather than a partial config.
                            permissionsList.Permissions.Add(kvp.Key, kvp.Value);
                        }
                        xReturned = permissionsList;
                    }

                    #endregion
                }
                catch (Exception e)
                {
                    // Only the message is logged; callers get null and fall back as described in
                    // the open and close checks.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, e.Message);
                }

            return xReturned;
        }

        /// <summary>
        /// Maps each graphic element's name to its permission table for the given permission type,
        /// keyed by profile id. Returns null when nothing matches or when reading fails.
        /// </summary>
        public static Dictionary<string, Dictionary<long?, bool?>> ReadObjectsSecurityConfig(string sGraphicFilePath, string type)
        {
            try
            {
                var element = System.Xml.Linq.XDocument.Load(sGraphicFilePath);
                
                if(element is null)
                {
                    return null;
                }

                #region Define variables to Xml deserialize

                XNamespace serializationArray = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
                XNamespace graphicSerializationProperty = "Graphics.Objects.Properties";
                XNamespace w3 = "http://www.w3.org/2001/XMLSchema-instance";

                // Elements named anyType with an xsi:type other than GViewElement are taken as
                // entries. The name comes from the first descendant called Name.
                var res = element.Descendants()
                     .Where(element => element.Name.LocalName == "anyType"
                    && element.Attribute(w3 + "type") is not null && element.Attribute(w3 + "type").Value != "GViewElement")
                      .Select(element => new
                      {
                          Id = element.Descendants().Where(element => element.Name.LocalName == "Name").Select(element => new
                          {
                              Name = element.Element(graphicSerializationProperty + "Text")?.Value
                          }).FirstOrDefault(),
                          Permissions = element.Descendants().Where(element => element.Name.LocalName == type).Elements().Where(element => element.Name.LocalName == "Permissions").Elements(serializationArray + "KeyValueOflongboolean")
                        .Select(element =>
                        {
                            return new
                            {
                                Key = Convert.ToInt64(element.Element(serializationArray + "Key")?.Value),
                                Value = Convert.ToBoolean(element.Element(serializationArray + "Value")?.Value)
                            };
                        }).ToDictionary(item => item?.Key, item => item?.Value),
                      })
                      .ToDictionary(item => item?.Id?.Name, item => item?.Permissions);


                // An empty match gives null, not an empty dictionary, so callers see no difference
                // between a file with no entries and a failed read.
                if (res is not null && res.Count > 0)
                {
                    return res;
                }

                #endregion
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Security, e.Message);
            }

            return null;
        }
    }
}
