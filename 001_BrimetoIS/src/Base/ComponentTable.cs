using System;
using System.Collections;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base;
using System.Collections.Generic;

// ---------------------------------------------------------------------------
// Main task:
// The ComponentTable stores all object references of the 3 lists
// it have the functionality to synchronize it's own object table 
// with the table of a backup server. It's only used by the director
// component which is responsible for managing the operation control.
// ---------------------------------------------------------------------------

namespace Brimeto.IS.Base {
  [Serializable]
  public class ComponentTable : ISynchronize {
    private Hashtable m_ControllerTable = new Hashtable();
    private Hashtable m_ContainerTable = new Hashtable();
    private Hashtable m_ModuleTable = new Hashtable();

    public Hashtable ControllerTable {
      get { return m_ControllerTable; }
    }
    public Hashtable ContainerTable {
      get { return m_ContainerTable; }
    }
    public Hashtable ModuleTable {
      get { return m_ModuleTable; }
    }


    //==============================================================
    // Add and remove elements
    //==============================================================

    // Add a new controller
    public void AddController(Identity ident) {
      lock (m_ControllerTable.SyncRoot) {
        if (ident.IsController()) {
          if (!m_ControllerTable.Contains(ident.Uri)) {
            m_ControllerTable.Add(ident.Uri, ident);
          }
        }
      }
    }

    // Add a new container
    public void AddContainer(Identity ident) {
      lock (m_ContainerTable.SyncRoot) {
        if ((ident.IsContainer()) && (!m_ContainerTable.Contains(ident.Uri))) {
          m_ContainerTable.Add(ident.Uri, ident);
        }
      }
    }

    // Remove a container
    public void RemoveContainer(Identity ident) {
      lock (m_ContainerTable.SyncRoot) {
        if (m_ContainerTable.Contains(ident.Uri)) {
          m_ContainerTable.Remove(ident.Uri);
        }
      }
    }

    // Add a new module
    public void AddModule(Identity ident) {
      // Callers that add modules while holding this lock re-enter it, which Monitor allows on the
      // same thread.
      lock (m_ModuleTable.SyncRoot) {
        if ((ident.IsModule()) && (!m_ModuleTable.Contains(ident.Uri))) {
          Identity subModuleIdent;
          Identity prevModuleIdent;
          // Take care that all already existing module identities reference the right myParent identity object
          foreach (Identity existingModuleIdent in m_ModuleTable.Values) {
            subModuleIdent = existingModuleIdent;
            prevModuleIdent = null;
            while ((subModuleIdent.MyParent != null) && (subModuleIdent.MyParent.IsModule())) {
              prevModuleIdent = subModuleIdent;
              subModuleIdent = subModuleIdent.MyParent;
              // Check if we found the end of the chain (subModuleIdent is no more a module) and if this subIdent (which should be a module) is equal to the new module ident
              if ((subModuleIdent.MyParent == null) && (ident.Equals(subModuleIdent) && (ident.MyParent != null))) {
                prevModuleIdent.MyParent = ident;
                break;
              }
            }
          }
          subModuleIdent = ident;
          prevModuleIdent = null;
          // Take care that the MyParent identity of the new module note contains the right reference
          while ((subModuleIdent.MyParent != null) && (subModuleIdent.MyParent.IsModule())) {
            prevModuleIdent = subModuleIdent;
            subModuleIdent = subModuleIdent.MyParent;
            // A chain link ends when its parent is null. The walk stops at the first parent that
            // is not a module, for example a container.
            if ((subModuleIdent.MyParent == null) && (m_ModuleTable.ContainsKey(subModuleIdent.Uri) && (((Identity)m_ModuleTable[subModuleIdent.Uri]).MyParent != null))) {
              prevModuleIdent.MyParent = (Identity)m_ModuleTable[subModuleIdent.Uri];
              break;
            }
          }
          m_ModuleTable.Add(ident.Uri, ident);
        }
      }
    }

    // Remove a module
    public void RemoveModule(Identity ident) {
      lock (m_ModuleTable.SyncRoot) {
        if (m_ModuleTable.Contains(ident.Uri)) {
          m_ModuleTable.Remove(ident.Uri);
        }
      }
    }


    //==============================================================
    // Make a reset
    //==============================================================

    // Replace the parent reference of all modules which reference the previous identity
    public void UpdateModuleIdentity(Identity previousIdentity, Identity newIdentity) {
      if (previousIdentity == null) {
        return;
      }
      Identity moduleDescIdent;
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity moduleIdent in m_ModuleTable.Values) {
          moduleDescIdent = moduleIdent;
          while ((moduleDescIdent.MyParent != null) && (moduleDescIdent.MyParent.IsModule())) {
            if (moduleDescIdent.MyParent.Equals(previousIdentity)) {
              moduleDescIdent.MyParent = newIdentity;
              break;
            }
            moduleDescIdent = moduleDescIdent.MyParent;
          }
        }
      }
    }

    // Delete all containers, modules and controller
    public void ResetTables() {
      // New Hashtable objects come with new SyncRoot objects. A thread that already holds a lock
      // on an old table does not exclude callers that use the new ones.
      m_ControllerTable = new Hashtable();
      m_ContainerTable = new Hashtable();
      m_ModuleTable = new Hashtable();
    }


    //==============================================================
    // Container and module requests
    //==============================================================

    // Return an array of all identities of the container table
    public Identity[] RequestContainer() {
      Identity[] containerIdentities;
      lock (m_ContainerTable.SyncRoot) {
        containerIdentities = new Identity[m_ContainerTable.Count];
        int count = 0;
        try {
          foreach (Identity contIdent in m_ContainerTable.Values) {
            containerIdentities[count] = contIdent.Clone();
            count++;
          }
        } catch { }
      }
      return containerIdentities;
    }

    // Request all modules that are connected with the committed container
    public Identity[] RequestModules(Identity containerIdent) {
      // Matching uses Identity.Equals on MyContainer, so every module must have a container set.
      Identity[] moduleIdentities;
      lock (m_ModuleTable.SyncRoot) {
        int count = 0;
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(containerIdent)) {
            count++;
          }
        }
        moduleIdentities = new Identity[count];
        int nr = 0;
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(containerIdent)) {
            moduleIdentities[nr] = modIdent.Clone();
            nr++;
          }
        }
      }
      return moduleIdentities;
    }

    // Return an array of all identities of the module table
    public Identity[] RequestModules() {
      Identity[] moduleIdentities;
      lock (m_ModuleTable.SyncRoot) {
        moduleIdentities = new Identity[m_ModuleTable.Count];
        int count = 0;
        foreach (Identity moduleIdent in m_ModuleTable.Values) {
          moduleIdentities[count] = moduleIdent.Clone();
          count++;
        }
      }
      return moduleIdentities;
    }

    // Return an array of all module identities with the committed interface type
    public Identity[] RequestModules(string interfaceType) {
      List<Identity> identityList = new List<Identity>();
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.InterfaceType.Equals(interfaceType)) {
            identityList.Add(modIdent.Clone());
          }
        }
      }
      return identityList.ToArray();
    }

    // Request a module with the committed interface type and configuration name
    public Identity RequestModule(string interfaceType, string configurationName) {
      // Returns the first match in Hashtable order, or null when nothing matches.
      Identity moduleIdentity = null;
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity moduleIdent in m_ModuleTable.Values) {
          if ((moduleIdent.InterfaceType.Equals(interfaceType)) &&
              (moduleIdent.ConfigurationName.Equals(configurationName))) {
            moduleIdentity = moduleIdent.Clone();
            break;
          }
        }
      }
      return moduleIdentity;
    }

    // Request all modules that are hierarchically connected with the committed identity
    public Identity[] RequestChildModules(Identity moduleIdentity) {
      List<Identity> identityList = new List<Identity>();
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyParent.Equals(moduleIdentity)) {
            identityList.Add(modIdent);
          }
        }
      }
      return identityList.ToArray();
    }

    // Request the container identity by the committed uri
    public Identity LookupContainer(string containerUri) {
      Identity identity = null;
      lock (m_ContainerTable.SyncRoot) {
        if (m_ContainerTable[containerUri] != null) {
          identity = (Identity)m_ContainerTable[containerUri];
        } else {
          foreach (string containerIdUri in m_ContainerTable.Keys) {
            if ((RemoteUri.IsLocalUri(containerIdUri)) && (RemoteUri.MakeLocalhostUri(containerIdUri) == containerUri)) {
              identity = (Identity)m_ContainerTable[containerIdUri];
              break;
            }
          }
        }
      }
      return identity;
    }


    //==============================================================
    // Action method (Synchronize - EvaluateSynchronizeResult)
    //==============================================================

    public void Synchronize(ISynchronize settingToSynch, INotifyServer notify, IPropertyKey key) {
      // The caller must pass another ComponentTable, because the cast throws for any other
      // ISynchronize. The container lock is always taken before the module lock here and in
      // EvaluateSynchronizeResult, so keep that order wherever both are needed.
      ComponentTable synchTable = (ComponentTable)settingToSynch;
      ArrayList linkLostIdentity;
      lock (m_ContainerTable.SyncRoot) {
        lock (m_ModuleTable.SyncRoot) {
          // A table without containers takes over the partner's whole table, posting a create
          // message for each copied entry, and does no further comparison.
          if (IsEmpty()) {
            CopyTable(synchTable, notify);
            return;
          }
          // Delete all containers which controller is lost
          if (synchTable.IsEmpty()) {
            linkLostIdentity = new ArrayList();
            foreach (Identity contIdentity in synchTable.ControllerTable.Values) {
              if (contIdentity.IsDecisive) {
                foreach (Identity myContIdentity in m_ContainerTable.Values) {
                  if (myContIdentity.MyParent.Equals(contIdentity)) {
                    // Modules go first, each with a destroy message, so that no module is left
                    // pointing at a container that has already been removed.
                    DeleteModulesAndSendDestroyMessages(myContIdentity, notify);
                    linkLostIdentity.Add(myContIdentity);
                  }
                }
              }
            }
            if (linkLostIdentity.Count > 0) {
              // Removal waits until the loop over m_ContainerTable has finished, because removing
              // entries while the Hashtable is being enumerated throws.
              foreach (Identity contIdentity in linkLostIdentity) {
                TContainerDestroyed msg = new TContainerDestroyed(contIdentity);
                ((IRemoteNotifyServer)notify).PostMessage(msg);
                RemoveContainer(contIdentity);
              }
              linkLostIdentity.Clear();
            }
          }
          // Accept the decisive parts
          foreach (Identity containerIdent in synchTable.ContainerTable.Values) {
            Identity containerIdentity = LookupContainer(containerIdent.Uri);
            bool decisivePart = containerIdent.IsDecisive;
            if (decisivePart) {
              AcceptDecisivePart(synchTable, containerIdent, containerIdentity, notify);
            } else {
              continue;
            }
          }
        }
      }
    }

    // Evaluate the synchronization result
    public void EvaluateSynchronizeResult(ISynchronize result, INotifyServer notify, IPropertyKey key) {
      ComponentTable synchTable = (ComponentTable)result;
      ArrayList linkLostIdentity = new ArrayList();
      lock (m_ContainerTable.SyncRoot) {
        lock (m_ModuleTable.SyncRoot) {
          // Evaluate found containers
          foreach (Identity containerIdentity in synchTable.ContainerTable.Values) {
            Identity myContIdentity = null;
            bool decisivePart = false;
            ArrayList activatedIdentities = new ArrayList();

            myContIdentity = LookupContainer(containerIdentity.Uri);
            if (myContIdentity != null) {
              decisivePart = myContIdentity.IsDecisive;
            }
            // This is the mirror of Synchronize. The partner's view is accepted only where our own
            // copy is not decisive. A container we do not know at all counts as not decisive, so
            // it gets created.
            if (!decisivePart) {
              activatedIdentities = AcceptDecisivePart(synchTable, containerIdentity, myContIdentity, notify);
            }
            if (activatedIdentities.Count > 0) {
              // These modules moved from Lost to Active, so they are announced only locally.
              // Creates and destroys are posted to the remote notify server.
              foreach (Identity moduleIdent in activatedIdentities) {
                TModuleFound moduleFoundMsg = new TModuleFound(moduleIdent);
                notify.PostMessageLocally(moduleFoundMsg);
              }
            }
          }

          // Evaluate lost containers
          foreach (Identity myContIdentity in this.ContainerTable.Values) {
            Identity inTable = synchTable.LookupContainer(myContIdentity.Uri);
            if (inTable == null) {
              DeleteIdentityEntries(myContIdentity);
              linkLostIdentity.Add(myContIdentity);
            }
          }
          if (linkLostIdentity.Count > 0) {
            foreach (Identity containerIdentity in linkLostIdentity) {
              TContainerDestroyed msg = new TContainerDestroyed(containerIdentity);
              ((IRemoteNotifyServer)notify).PostMessage(msg);
              this.RemoveContainer(containerIdentity);
            }
            linkLostIdentity.Clear();
          }
        }
      }
    }

    /// <summary>
    /// Compares one container of the source table with our copy of it. It adds missing modules,
    /// takes over changed activation, and removes modules the source no longer has, each with a
    /// message. The container itself is handled last. The return value holds only the modules that
    /// went from Lost to Active.
    /// </summary>
    private ArrayList AcceptDecisivePart(ComponentTable source, Identity sourceContIdent, Identity myContIdent, INotifyServer notify) {
      ArrayList decisiveModuleIdents = new ArrayList();
      ArrayList activatedModules = new ArrayList();
      // First, compare modules of the source container with the current modules
      foreach (Identity sourceModIdent in source.ModuleTable.Values) {
        if (sourceModIdent.MyContainer.Equals(sourceContIdent)) {
          Identity myModIdentity = (Identity)m_ModuleTable[sourceModIdent.Uri];
          // new module found. create it and send a module create msg
          if (myModIdentity == null) {
            // A clone is stored, so later changes to the source table do not reach our entry. The
            // create message still carries the source's own object.
            this.AddModule(sourceModIdent.Clone());
            TModuleCreated moduleCreatedMsg = new TModuleCreated(sourceModIdent, null, null);
            ((IRemoteNotifyServer)notify).PostMessage(moduleCreatedMsg);
          }
          else if (myModIdentity.Activation != sourceModIdent.Activation) {
            ActivationFlag previousActivation = myModIdentity.Activation;
            myModIdentity.Activation = sourceModIdent.Activation;
            
            // Only the Lost to Active change is collected. Any other activation change is copied
            // over without a message.
            if (previousActivation != myModIdentity.Activation && previousActivation == ActivationFlag.Lost && myModIdentity.Activation == ActivationFlag.Active) {
              activatedModules.Add(myModIdentity);
            }
          }
        }
      }
      // then compare the module of the own container with the module of the source container
      foreach (Identity myModIdentity in m_ModuleTable.Values) {
        if (myModIdentity.MyContainer.Equals(sourceContIdent)) {
          Identity sourceModIdentity = (Identity)source.ModuleTable[myModIdentity.Uri];
          // lost module detected. add the module ident to the decisive module list
          if (sourceModIdentity == null) {
            decisiveModuleIdents.Add(myModIdentity);
          }
        }
      }
      // send all module destroy messages
      if (decisiveModuleIdents.Count > 0) {
        foreach (Identity modIdent in decisiveModuleIdents) {
          TModuleDestroyed modDestroyed = new TModuleDestroyed(modIdent);
          ((IRemoteNotifyServer)notify).PostMessage(modDestroyed);
          RemoveModule(modIdent);
        }
        decisiveModuleIdents.Clear();
      }
      // at last - compare the container and create the new one if its necessary
      if (myContIdent == null) {
        this.AddContainer(sourceContIdent.Clone());
        TContainerCreated contCreatedMsg = new TContainerCreated(sourceContIdent);
        ((IRemoteNotifyServer)notify).PostMessage(contCreatedMsg);
      }
      else if (myContIdent.Activation != sourceContIdent.Activation) {
        // Lost to Active posts a found message built from the source identity. Every other
        // difference posts a lost message built from our own identity. Our activation flag itself
        // is not changed here.
        if ((myContIdent.Activation == ActivationFlag.Lost) && (sourceContIdent.Activation == ActivationFlag.Active)) {
          MContainerFound contFoundMsg = new MContainerFound(sourceContIdent);
          ((IRemoteNotifyServer)notify).PostMessage(contFoundMsg);
        }
        else {
          MContainerLost contLostMsg = new MContainerLost(myContIdent);
          ((IRemoteNotifyServer)notify).PostMessage(contLostMsg);
        }
      }
      return activatedModules;
    }

    // Activate a container an the modules connected to it
    public void ActivateContainer(Identity contIdent) {
      contIdent.Activation = ActivationFlag.Active;
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(contIdent)) {
            modIdent.Activation = ActivationFlag.Active;
            modIdent.MyContainer.Activation = ActivationFlag.Active;
            
            if (modIdent.MyParent.MyContainer != null && modIdent.MyParent.MyContainer.Equals(contIdent)) {
              modIdent.MyParent.Activation = ActivationFlag.Active;
              modIdent.MyParent.MyContainer.Activation = ActivationFlag.Active;
            }
          }
        }
      }
    }

    // Deactivate a container an the modules connected to it
    public void DeactivateContainer(Identity contIdent) {
      contIdent.Activation = ActivationFlag.Lost;
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(contIdent)) {
            modIdent.Activation = ActivationFlag.Lost;
            modIdent.MyContainer.Activation = ActivationFlag.Lost;
            
            if (modIdent.MyParent.MyContainer != null && modIdent.MyParent.MyContainer.Equals(contIdent)) {
              modIdent.MyParent.Activation = ActivationFlag.Lost;
              modIdent.MyParent.MyContainer.Activation = ActivationFlag.Lost;
            }
          }
        }
      }
    }


    // Send local status messages about the modules belonging to the committed container
    public void SendStatusMessages(Identity contIdent, INotifyServer notify) {
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(contIdent)) {
            if (modIdent.Activation == ActivationFlag.Lost) {
              TModuleLost modLostMsg = new TModuleLost(modIdent);
              notify.PostMessageLocally(modLostMsg);
            }
            else {
              TModuleFound modFoundMsg = new TModuleFound(modIdent);
              notify.PostMessageLocally(modFoundMsg);
            }
          }
        }
      }
    }


    //==============================================================
    // Accept tables
    //==============================================================

    public void SetAsDecisivePart(IController controller) {
      SetIdentityAsDecisivePart(controller.MyIdentity);
      lock (m_ContainerTable.SyncRoot) {
        foreach (Identity contIdent in m_ContainerTable.Values) {
          if (contIdent.MyParent.Equals(controller.MyIdentity)) {
            SetIdentityAsDecisivePart(contIdent);
          }
        }
      }
    }

    // Set all identities as decisive part
    private void SetIdentityAsDecisivePart(Identity objIdent) {
      objIdent.IsDecisive = true;
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(objIdent)) {
            modIdent.IsDecisive = true;
          }
        }
      }
    }

    // Reset all identities as decisive part
    public void ResetDecisivePart() {
      lock (m_ControllerTable.SyncRoot) {
        foreach (Identity controllerIdent in m_ControllerTable.Values) {
          controllerIdent.IsDecisive = false;
        }
      }
      lock (m_ContainerTable.SyncRoot) {
        foreach (Identity containerIdent in m_ContainerTable.Values) {
          containerIdent.IsDecisive = false;
        }
      }
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity moduleIdent in m_ModuleTable.Values) {
          moduleIdent.IsDecisive = false;
        }
      }
    }


    // Delete all Identity entries which belong to the committed container identity
    // Routine is called when the my container/ modules are not contained by the table of your partner
    private void DeleteIdentityEntries(Identity contIdent) {
      // Matches are collected first and removed afterwards, because RemoveModule changes the table
      // being enumerated. No messages are sent here.
      ArrayList moduleIdentities = new ArrayList();
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(contIdent)) {
            moduleIdentities.Add(modIdent);
          }
        }
      }
      foreach (Identity modIdent in moduleIdentities) {
        this.RemoveModule(modIdent);
      }
    }

    // Delete all modules belonging to the committed container identity
    // Function is called when the dacisive part detects an empty table
    // which means that the control was losed
    private void DeleteModulesAndSendDestroyMessages(Identity containerIdentity, INotifyServer notify) {
      ArrayList moduleIdentities = new ArrayList();
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.MyContainer.Equals(containerIdentity)) {
            moduleIdentities.Add(modIdent);
          }
        }
      }
      foreach (Identity modIdent in moduleIdentities) {
        TModuleDestroyed modDestroyed = new TModuleDestroyed(modIdent);
        ((IRemoteNotifyServer)notify).PostMessage(modDestroyed);
        RemoveModule(modIdent);
      }
    }


    //==============================================================
    // Helpers
    //==============================================================

    // return true if own table is empty
    public bool IsEmpty() { return (this.ContainerTable.Count == 0); }

    // Move the elements of the source list to this table
    // Function is used if the upper container which is riged up has
    // no table elements at all
    private void CopyTable(ComponentTable source, INotifyServer notify) {
      // Only the first controller of this table, in Hashtable order, is compared against.
      // Containers under it and their modules are not copied, since those belong to our own side.
      Identity controllerIdent = null;
      foreach (Identity sourceContainerIdent in source.ContainerTable.Values) {
        // test if we have a controller.
        // Attention - no tests yet if really  the container belongs to the controller.
        // Test is unexpensive because we have only one controller per  pair
        bool haveController = (source.ControllerTable.Values.Count > 0);
        if (haveController) {
          foreach (Identity ident in this.m_ControllerTable.Values) {
            controllerIdent = ident;
            break;
          }
        }
        if (!haveController || !(sourceContainerIdent.MyParent.Equals(controllerIdent))) {
          this.AddContainer(sourceContainerIdent.Clone());
          TContainerCreated contCreatedMsg = new TContainerCreated(sourceContainerIdent);
          ((IRemoteNotifyServer)notify).PostMessage(contCreatedMsg);
        }
      }
      foreach (Identity sourceModuleIdent in source.ModuleTable.Values) {
        // test if we have a controller.
        // Attention - no tests yet if really  the container belongs to the controller.
        // Test is unexpensive because we have only one controller per  pair
        bool haveController = (source.ControllerTable.Values.Count > 0);
        // A module is skipped when its container's parent is that controller. MyContainer and its
        // MyParent must both be set.
        if (!haveController || !(sourceModuleIdent.MyContainer.MyParent.Equals(controllerIdent))) {
          this.AddModule(sourceModuleIdent.Clone());
          TModuleCreated modCreatedMsg = new TModuleCreated(sourceModuleIdent, null, null);
          ((IRemoteNotifyServer)notify).PostMessage(modCreatedMsg);
        }
      }
    }


    // Search and provide all container which are referenced by the committed controller
    public Identity[] GetContainerReferences(Identity controllerIdent) {
      Identity[] identities;
      int count = 0;
      lock (m_ContainerTable.SyncRoot) {
        foreach (Identity contIdent in m_ContainerTable.Values) {
          if (contIdent.MyParent.Equals(controllerIdent)) {
            count++;
          }
        }
        identities = new Identity[count];
        int nr = 0;
        foreach (Identity contIdent in m_ContainerTable.Values) {
          if (contIdent.MyParent.Equals(controllerIdent)) {
            identities[nr] = contIdent;
            nr++;
          }
        }
      }
      return identities;
    }

    // Search and provide all containers
    public Identity[] GetContainerReferences() {
      Identity[] identities;
      lock (m_ContainerTable.SyncRoot) {
        identities = new Identity[m_ContainerTable.Count];
        int count = 0;
        try {
          foreach (Identity contIdent in m_ContainerTable.Values) {
            identities[count] = contIdent;
            count++;
          }
        } catch { }
      }
      return identities;
    }


    // Search and provide all modules
    public Identity[] GetModuleReferences() {
      Identity[] identities;
      lock (m_ModuleTable.SyncRoot) {
        identities = new Identity[m_ModuleTable.Count];
        int count = 0;
        foreach (Identity modIdent in m_ModuleTable.Values) {
          identities[count] = modIdent;
          count++;
        }
      }
      return identities;
    }

    // Search and provide all modules with the specified interface type
    public Identity[] GetModuleReferences(string moduleInterface) {
      List<Identity> identityList = new List<Identity>();
      lock (m_ModuleTable.SyncRoot) {
        foreach (Identity modIdent in m_ModuleTable.Values) {
          if (modIdent.InterfaceType.Equals(moduleInterface)) {
            identityList.Add(modIdent);
          }
        }
      }
      return identityList.ToArray();
    }

    // Create log tree
    public string LogTree(Identity ident) {
      String textForDB = "";
      int step = 1;
      lock (m_ContainerTable) {
        lock (m_ModuleTable) {
          foreach (Identity container in m_ContainerTable.Values) {
            textForDB += container.GetLoggingName() + " " + container.Activation + System.Environment.NewLine;
            // RequestModules returns clones, while the recursion below walks the live table
            // through MyParent.Equals.
            Identity[] moduleIdentities = this.RequestModules(container);
            foreach (Identity moduleIdent in moduleIdentities) {
              if (moduleIdent.MyContainer.Equals(moduleIdent.MyParent)) {
                WriteModuleIdent(moduleIdent, step, ref textForDB);
              }
            }
            textForDB += System.Environment.NewLine;
          }
        }
      }
      return textForDB;
    }
    /// <summary>
    /// The text grows by repeated concatenation on every line. Recursion depth equals the depth of
    /// the module tree.
    /// </summary>
    private void WriteModuleIdent(Identity moduleIdent, int step, ref String textForDB) {
      for (int i = 0; i < step; i++) {
        textForDB += "    ";
      }
      textForDB += "|";
      textForDB += "___" + moduleIdent.GetLoggingName() + " " + moduleIdent.Activation + System.Environment.NewLine;
      Identity[] moduleIdentities = this.RequestChildModules(moduleIdent);
      step++;
      foreach (Identity ident in moduleIdentities) {
        WriteModuleIdent(ident, step, ref textForDB);
      }
    }
  }
}
