namespace Brimeto.IS.GlobalStringTables {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Communication {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Communication() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brimeto.IS.GlobalStringTables.Communication", typeof(Communication).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Driver_ModemCom_AnswerStarted {
            get {
                return ResourceManager.GetString("Driver_ModemCom_AnswerStarted", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_ArgumentNullException {
            get {
                return ResourceManager.GetString("Driver_ModemCom_ArgumentNullException", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallerID_All {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallerID_All", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallerID_Name {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallerID_Name", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallerID_Number {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallerID_Number", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Accepted {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Accepted", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Busy {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Busy", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Conferenced {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Conferenced", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Connected {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Connected", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Dialing {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Dialing", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Dialtone {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Dialtone", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Disconnected {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Disconnected", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Idle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Idle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Offering {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Offering", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_OnHold {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_OnHold", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_OnHoldPendingConference {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_OnHoldPendingConference", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_OnHoldPendingTransfer {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_OnHoldPendingTransfer", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Proceeding {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Proceeding", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Ringback {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Ringback", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_SpecialInfo {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_SpecialInfo", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_CallState_Unknown {
            get {
                return ResourceManager.GetString("Driver_ModemCom_CallState_Unknown", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_ComPortException {
            get {
                return ResourceManager.GetString("Driver_ModemCom_ComPortException", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Connected {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Connected", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_BadAddress {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_BadAddress", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Blocked {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Blocked", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Busy {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Busy", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Cancelled {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Cancelled", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Congestion {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Congestion", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_DoNotDisturb {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_DoNotDisturb", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Forwarded {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Forwarded", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Incompatible {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Incompatible", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_InvalidModemInit {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_InvalidModemInit", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_NoAnswer {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_NoAnswer", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_NoDialtone {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_NoDialtone", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Normal {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Normal", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_NumberChanged {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_NumberChanged", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_OutOfOrder {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_OutOfOrder", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_PickUp {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_PickUp", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_QualityOfServiceUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_QualityOfServiceUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Reject {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Reject", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_TempFailure {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_TempFailure", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Unavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Unavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Unknown {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Unknown", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Disconnected_Unreachable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Disconnected_Unreachable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_ListChanged {
            get {
                return ResourceManager.GetString("Driver_ModemCom_ListChanged", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_NoDeviceSelected {
            get {
                return ResourceManager.GetString("Driver_ModemCom_NoDeviceSelected", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_NoPhoneNumber {
            get {
                return ResourceManager.GetString("Driver_ModemCom_NoPhoneNumber", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_NotInstalled_Answer {
            get {
                return ResourceManager.GetString("Driver_ModemCom_NotInstalled_Answer", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_NotInstalled_Dial {
            get {
                return ResourceManager.GetString("Driver_ModemCom_NotInstalled_Dial", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_NotInstalled_Hangup {
            get {
                return ResourceManager.GetString("Driver_ModemCom_NotInstalled_Hangup", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_ReleaseLine_Begin {
            get {
                return ResourceManager.GetString("Driver_ModemCom_ReleaseLine_Begin", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_ReleaseLine_Completed {
            get {
                return ResourceManager.GetString("Driver_ModemCom_ReleaseLine_Completed", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiException {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiException", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_AddressBlocked {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_AddressBlocked", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_Allocated {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_Allocated", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_BadDeviceId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_BadDeviceId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_BearerModeUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_BearerModeUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_BillingRejected {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_BillingRejected", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_CallUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_CallUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_CompletionOverrun {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_CompletionOverrun", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_ConferenceFull {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_ConferenceFull", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_DialBilling {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_DialBilling", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_DialDialTone {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_DialDialTone", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_DialPrompt {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_DialPrompt", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_DialQuiet {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_DialQuiet", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_DialVoiceDetect {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_DialVoiceDetect", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_IncompatibleApiVersion {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_IncompatibleApiVersion", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_IncompatibleExtVersion {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_IncompatibleExtVersion", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_IniFileCorrupt {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_IniFileCorrupt", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InUse {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InUse", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAddress {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAddress", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAddressId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAddressId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAddressMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAddressMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAddressState {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAddressState", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAgentActivity {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAgentActivity", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAgentGroup {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAgentGroup", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAgentId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAgentId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAgentState {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAgentState", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidAppHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidAppHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidApplicationName {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidApplicationName", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidBearerMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidBearerMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallCompletionMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallCompletionMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallParameters {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallParameters", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallPrivilege {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallPrivilege", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallSelect {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallSelect", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallState {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallState", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCallStateList {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCallStateList", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCard {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCard", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCompletionId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCompletionId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidConferenceCallHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidConferenceCallHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidConsultationCallHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidConsultationCallHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidCountryCode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidCountryCode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDeviceClass {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDeviceClass", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDeviceHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDeviceHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDialParameters {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDialParameters", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDigitList {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDigitList", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDigitMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDigitMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidDigits {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidDigits", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidExtVersion {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidExtVersion", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidFeature {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidFeature", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidGroupId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidGroupId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidLineHandle {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidLineHandle", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidLineState {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidLineState", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidLocation {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidLocation", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidMediaList {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidMediaList", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidMediaMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidMediaMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidMessageId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidMessageId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidModemInit {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidModemInit", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidParameter {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidParameter", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidParkId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidParkId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidParkMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidParkMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidPassword {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidPassword", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidPointer {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidPointer", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidPrivilegeSelect {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidPrivilegeSelect", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidRate {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidRate", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidRequestMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidRequestMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidTerminalId {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidTerminalId", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidTerminalMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidTerminalMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidTimeout {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidTimeout", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidTone {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidTone", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidToneList {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidToneList", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidToneMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidToneMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_InvalidTransferMode {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_InvalidTransferMode", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_LineMapperFailed {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_LineMapperFailed", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoConference {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoConference", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoDevice {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoDevice", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoDriver {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoDriver", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoMemory {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoMemory", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoMultipleInstance {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoMultipleInstance", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NoRequest {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NoRequest", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NotOwner {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NotOwner", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_NotRegistered {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_NotRegistered", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_OK {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_OK", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_OperationFailed {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_OperationFailed", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_OperationUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_OperationUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_RateUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_RateUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_ReEntrance {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_ReEntrance", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_Reinit {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_Reinit", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_RequestOverrun {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_RequestOverrun", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_ResourceUnavailable {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_ResourceUnavailable", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_StructureTooSmall {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_StructureTooSmall", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_TargetNotFound {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_TargetNotFound", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_TargetSelf {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_TargetSelf", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_Uninitialized {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_Uninitialized", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_UserUserInfoTooBig {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_UserUserInfoTooBig", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_TapiReply_WaitTimeout {
            get {
                return ResourceManager.GetString("Driver_ModemCom_TapiReply_WaitTimeout", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Timer_Start {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Timer_Start", resourceCulture);
            }
        }
        
        internal static string Driver_ModemCom_Timer_Stop {
            get {
                return ResourceManager.GetString("Driver_ModemCom_Timer_Stop", resourceCulture);
            }
        }
        
        internal static string Driver_NtripClient_ConnectFailed {
            get {
                return ResourceManager.GetString("Driver_NtripClient_ConnectFailed", resourceCulture);
            }
        }
        
        internal static string EventLogger_Exception_Continue {
            get {
                return ResourceManager.GetString("EventLogger_Exception_Continue", resourceCulture);
            }
        }
        
        internal static string EventLogger_Exception_Shutdown {
            get {
                return ResourceManager.GetString("EventLogger_Exception_Shutdown", resourceCulture);
            }
        }
        
        internal static string IPClient_ListenFailed {
            get {
                return ResourceManager.GetString("IPClient_ListenFailed", resourceCulture);
            }
        }
        
        internal static string IPClient_ListenFailed_Retry {
            get {
                return ResourceManager.GetString("IPClient_ListenFailed_Retry", resourceCulture);
            }
        }
        
        internal static string IPClient_SendFailed {
            get {
                return ResourceManager.GetString("IPClient_SendFailed", resourceCulture);
            }
        }
        
        internal static string IPClient_SendFailed_Retry {
            get {
                return ResourceManager.GetString("IPClient_SendFailed_Retry", resourceCulture);
            }
        }
        
        internal static string IpServerAcceptFailed {
            get {
                return ResourceManager.GetString("IpServerAcceptFailed", resourceCulture);
            }
        }
        
        internal static string IpServerInvalidOperation {
            get {
                return ResourceManager.GetString("IpServerInvalidOperation", resourceCulture);
            }
        }
        
        internal static string IpServerListenFailed {
            get {
                return ResourceManager.GetString("IpServerListenFailed", resourceCulture);
            }
        }
        
        internal static string IpServerSendFailed {
            get {
                return ResourceManager.GetString("IpServerSendFailed", resourceCulture);
            }
        }
        
        internal static string IpServerUnknown {
            get {
                return ResourceManager.GetString("IpServerUnknown", resourceCulture);
            }
        }
        
        internal static string NMEAOutput_CannotStartDriver {
            get {
                return ResourceManager.GetString("NMEAOutput_CannotStartDriver", resourceCulture);
            }
        }
        
        internal static string NtripCaster_BaseDecoder_AuthFailure_InvalidNonce {
            get {
                return ResourceManager.GetString("NtripCaster_BaseDecoder_AuthFailure_InvalidNonce", resourceCulture);
            }
        }
        
        internal static string NtripCaster_BroadcastMountpoint_CannotStart {
            get {
                return ResourceManager.GetString("NtripCaster_BroadcastMountpoint_CannotStart", resourceCulture);
            }
        }
        
        internal static string NtripCaster_BroadcastMountpointUDP_CannotStart {
            get {
                return ResourceManager.GetString("NtripCaster_BroadcastMountpointUDP_CannotStart", resourceCulture);
            }
        }
        
        internal static string NtripCaster_Caster_CannotStart {
            get {
                return ResourceManager.GetString("NtripCaster_Caster_CannotStart", resourceCulture);
            }
        }
        
        internal static string NtripCaster_ImportDialog_CannotImport {
            get {
                return ResourceManager.GetString("NtripCaster_ImportDialog_CannotImport", resourceCulture);
            }
        }
        
        internal static string NtripCaster_ImportStatusDialog_CannotImport {
            get {
                return ResourceManager.GetString("NtripCaster_ImportStatusDialog_CannotImport", resourceCulture);
            }
        }
        
        internal static string NtripCaster_LogFileWriter_CannotWrite {
            get {
                return ResourceManager.GetString("NtripCaster_LogFileWriter_CannotWrite", resourceCulture);
            }
        }
        
        internal static string NtripCaster_NoDongle {
            get {
                return ResourceManager.GetString("NtripCaster_NoDongle", resourceCulture);
            }
        }
        
        internal static string NtripCaster_NtripServerMountpoint_CannotStartUDP {
            get {
                return ResourceManager.GetString("NtripCaster_NtripServerMountpoint_CannotStartUDP", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_ColumnNotFound {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_ColumnNotFound", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_ItemNotFound {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_ItemNotFound", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_NeitherShortNorInt {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_NeitherShortNorInt", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_NotBool {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_NotBool", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_NotInteger {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_NotInteger", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_NotString {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_NotString", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_ReadFailed {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_ReadFailed", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_SetEnableFlagFailed {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_SetEnableFlagFailed", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_SetTryCountFailed {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_SetTryCountFailed", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_TableNotFound {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_TableNotFound", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcAdmin_WriteAccountingFailed {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcAdmin_WriteAccountingFailed", resourceCulture);
            }
        }
        
        internal static string NtripCaster_OdbcConnectFailed {
            get {
                return ResourceManager.GetString("NtripCaster_OdbcConnectFailed", resourceCulture);
            }
        }
        
        internal static string NtripCaster_P2PMountpoint_CannotStart {
            get {
                return ResourceManager.GetString("NtripCaster_P2PMountpoint_CannotStart", resourceCulture);
            }
        }
        
        internal static string NtripCaster_P2PUDPMountpoint_CannotStart {
            get {
                return ResourceManager.GetString("NtripCaster_P2PUDPMountpoint_CannotStart", resourceCulture);
            }
        }
        
        internal static string NtripCaster_P2PWithControlLine_Timeout {
            get {
                return ResourceManager.GetString("NtripCaster_P2PWithControlLine_Timeout", resourceCulture);
            }
        }
        
        internal static string NtripCaster_P2PWithControlLineMountPoint_CannotStartCL {
            get {
                return ResourceManager.GetString("NtripCaster_P2PWithControlLineMountPoint_CannotStartCL", resourceCulture);
            }
        }
        
        internal static string NtripCaster_Proxy_ModuleLinkFound {
            get {
                return ResourceManager.GetString("NtripCaster_Proxy_ModuleLinkFound", resourceCulture);
            }
        }
        
        internal static string NtripCaster_Proxy_ModuleLinkLost {
            get {
                return ResourceManager.GetString("NtripCaster_Proxy_ModuleLinkLost", resourceCulture);
            }
        }
        
        internal static string NtripCaster_RTSP_InvalidSequence {
            get {
                return ResourceManager.GetString("NtripCaster_RTSP_InvalidSequence", resourceCulture);
            }
        }
        
        internal static string NtripCaster_RTSP_InvalidSession {
            get {
                return ResourceManager.GetString("NtripCaster_RTSP_InvalidSession", resourceCulture);
            }
        }
        
        internal static string Playback_No_Tmt_File {
            get {
                return ResourceManager.GetString("Playback_No_Tmt_File", resourceCulture);
            }
        }
        
        internal static string Protection_DriverType_ToIPClient {
            get {
                return ResourceManager.GetString("Protection_DriverType_ToIPClient", resourceCulture);
            }
        }
    }
}
