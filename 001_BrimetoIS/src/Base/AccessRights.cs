using System.Collections.Generic;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// a class to provide a list of all access rights and figure out if the current user is allowed 
    /// to execute a certain operation or not.
    /// </summary>
    public class AccessRights
    {
        /// <summary>
        /// Maps each right to the lowest access level (1..4) that may use it; filled once by the
        /// static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<AccessRight, int> m_AccessRights;
        /// <summary>
        /// Starts at 4, the highest level, so every right in the table is granted until a lower
        /// level is set.
        /// </summary>
        private static int m_CurrentLevel = 4;
        /// <summary>
        /// create a list of all right in the static constructor
        /// </summary>
        static AccessRights ()
        {
            m_AccessRights = new Dictionary<AccessRight, int>();
            // The protected product is read once, when the class is first used, so a product
            // change later on does not rebuild the table.
            if (Brimeto.IS.GlobalStringTables.AssemblyContext.GetProtectionProduct() == (int)ProductName.PN_Mimic)
            {
                m_AccessRights.Add (AccessRight.None, 1);
                m_AccessRights.Add (AccessRight.ChangeAllLogins, 3);
                m_AccessRights.Add (AccessRight.ChangeHiddenProperties, 4);
                m_AccessRights.Add (AccessRight.ChangeModuleProperties, 2);
                // Under this product, system properties and configuration need level 3; in the
                // other branch they need only level 2.
                m_AccessRights.Add (AccessRight.ChangeSystemProperties, 3);
                m_AccessRights.Add (AccessRight.InsertModules, 2);
                m_AccessRights.Add (AccessRight.MoveModules, 3);
                m_AccessRights.Add (AccessRight.CopyModules, 3);
                m_AccessRights.Add (AccessRight.MultiSelectTreeView, 3);
                m_AccessRights.Add (AccessRight.OpenTemplateCollectionViews, 2);
                m_AccessRights.Add (AccessRight.RemoveModules, 2);
                m_AccessRights.Add (AccessRight.ChangeConfiguration, 3);
                m_AccessRights.Add (AccessRight.ServicesInTreeView, 2);
                m_AccessRights.Add (AccessRight.ViewHiddenViews, 4);
                m_AccessRights.Add (AccessRight.AcknowledgeAlarm, 2);
            }
            else
            {
                m_AccessRights.Add (AccessRight.None, 1);
                m_AccessRights.Add (AccessRight.ChangeAllLogins, 3);
                m_AccessRights.Add (AccessRight.ChangeHiddenProperties, 4);
                m_AccessRights.Add (AccessRight.ChangeModuleProperties, 2);
                m_AccessRights.Add (AccessRight.ChangeSystemProperties, 2);
                m_AccessRights.Add (AccessRight.InsertModules, 2);
                m_AccessRights.Add (AccessRight.MoveModules, 3);
                m_AccessRights.Add (AccessRight.CopyModules, 3);
                m_AccessRights.Add (AccessRight.MultiSelectTreeView, 3);
                m_AccessRights.Add (AccessRight.OpenTemplateCollectionViews, 2);
                m_AccessRights.Add (AccessRight.RemoveModules, 2);
                m_AccessRights.Add (AccessRight.ChangeConfiguration, 2);
                m_AccessRights.Add (AccessRight.ServicesInTreeView, 2);
                m_AccessRights.Add (AccessRight.ViewHiddenViews, 4);
                m_AccessRights.Add (AccessRight.AcknowledgeAlarm, 2);
            }
        }


        /// <summary>
        /// Determines whether the user has the access right for a certain access level
        /// </summary>
        /// <param name="right">the access right to test</param>
        /// <param name="accessLevel">the access level to test (range is 1..4)</param>
        /// <returns>true : the specified level has the access right<br/>
        /// false: the level does not have the access right.
        /// </returns>
        private static bool GrantedForLevel (AccessRight right, int accessLevel)
        {
            // Levels outside 1..4 throw instead of returning false, so a bad level shows up as an
            // error rather than silently denying a right.
            if (accessLevel < 1 || accessLevel > 4)
            {
                throw new System.ArgumentException ("The parameter accessLevel must lie between 1 and 4.");
            }
            // Any enum value added to AccessRight must also be added to both branches above, or
            // every check of it throws.
            if (!m_AccessRights.ContainsKey (right))
            {
                throw new System.NotImplementedException ("The access right " +
                    right +
                    " is not defined in table of access rights.");
            }
            // A level grants a right when it is at or above the required level; for example level
            // 3 grants MoveModules (3) and InsertModules (2) but not ViewHiddenViews (4).
            return m_AccessRights [right] <= accessLevel;
        }

        /// <summary>
        /// Determines whether the user has the access right for a certain access level
        /// </summary>
        /// <param name="right">the access right to test</param>
        /// <returns>true : the user has the access right<br/>
        /// false: the user does not have the access right.
        /// </returns>
        public static bool Granted (AccessRight right)
        {
            // Throws the ArgumentException from GrantedForLevel if CurrentLevel was set outside
            // 1..4.
            return GrantedForLevel (right, m_CurrentLevel);
        }

        /// <summary>
        /// Gets or sets the current access level of the user.
        /// <br/>Range: 1.. 4
        /// </summary>
        public static int CurrentLevel
        {
            get
            {
                return m_CurrentLevel;
            }
            set
            {
                // The value is not checked here; a value outside 1..4 only fails later, on the
                // next call to Granted.
                m_CurrentLevel = value;
            }
        }
    }
}
