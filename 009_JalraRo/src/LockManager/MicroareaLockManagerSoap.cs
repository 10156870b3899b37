namespace JalraRo.LockManager {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://microarea.it/LockManager/", ConfigurationName="LockManager.MicroareaLockManagerSoap")]
    public interface MicroareaLockManagerSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/Init", ReplyAction="*")]
        InitResponse Init(InitRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/Init", ReplyAction="*")]
        System.Threading.Tasks.Task<InitResponse> InitAsync(InitRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/InitLock", ReplyAction="*")]
        InitLockResponse InitLock(InitLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/InitLock", ReplyAction="*")]
        System.Threading.Tasks.Task<InitLockResponse> InitLockAsync(InitLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockSessionID", ReplyAction="*")]
        GetLockSessionIDResponse GetLockSessionID(GetLockSessionIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockSessionID", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLockSessionIDResponse> GetLockSessionIDAsync(GetLockSessionIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsAlive", ReplyAction="*")]
        bool IsAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsAlive", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsAliveAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockInfo", ReplyAction="*")]
        GetLockInfoResponse GetLockInfo(GetLockInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLockInfoResponse> GetLockInfoAsync(GetLockInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockEntriesAtt", ReplyAction="*")]
        GetLockEntriesAttResponse GetLockEntriesAtt(GetLockEntriesAttRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLockEntriesAtt", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLockEntriesAttResponse> GetLockEntriesAttAsync(GetLockEntriesAttRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetCompanyDBAndTableLocksList", ReplyAction="*")]
        void GetCompanyDBAndTableLocksList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetCompanyDBAndTableLocksList", ReplyAction="*")]
        System.Threading.Tasks.Task GetCompanyDBAndTableLocksListAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLocksList", ReplyAction="*")]
        GetLocksListResponse GetLocksList(GetLocksListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/GetLocksList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLocksListResponse> GetLocksListAsync(GetLocksListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockReadWriteRecord", ReplyAction="*")]
        LockReadWriteRecordResponse LockReadWriteRecord(LockReadWriteRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockReadWriteRecord", ReplyAction="*")]
        System.Threading.Tasks.Task<LockReadWriteRecordResponse> LockReadWriteRecordAsync(LockReadWriteRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockRecord", ReplyAction="*")]
        LockRecordResponse LockRecord(LockRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockRecord", ReplyAction="*")]
        System.Threading.Tasks.Task<LockRecordResponse> LockRecordAsync(LockRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockRecordEx", ReplyAction="*")]
        LockRecordExResponse LockRecordEx(LockRecordExRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/LockRecordEx", ReplyAction="*")]
        System.Threading.Tasks.Task<LockRecordExResponse> LockRecordExAsync(LockRecordExRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsRecordLocked", ReplyAction="*")]
        IsRecordLockedResponse IsRecordLocked(IsRecordLockedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsRecordLocked", ReplyAction="*")]
        System.Threading.Tasks.Task<IsRecordLockedResponse> IsRecordLockedAsync(IsRecordLockedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsCurrentLocked", ReplyAction="*")]
        IsCurrentLockedResponse IsCurrentLocked(IsCurrentLockedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsCurrentLocked", ReplyAction="*")]
        System.Threading.Tasks.Task<IsCurrentLockedResponse> IsCurrentLockedAsync(IsCurrentLockedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsMyLock", ReplyAction="*")]
        IsMyLockResponse IsMyLock(IsMyLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/IsMyLock", ReplyAction="*")]
        System.Threading.Tasks.Task<IsMyLockResponse> IsMyLockAsync(IsMyLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockRecord", ReplyAction="*")]
        UnlockRecordResponse UnlockRecord(UnlockRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockRecord", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockRecordResponse> UnlockRecordAsync(UnlockRecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllContext", ReplyAction="*")]
        UnlockAllContextResponse UnlockAllContext(UnlockAllContextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllContext", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllContextResponse> UnlockAllContextAsync(UnlockAllContextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAll", ReplyAction="*")]
        UnlockAllResponse UnlockAll(UnlockAllRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAll", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllResponse> UnlockAllAsync(UnlockAllRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCurrentConnection", ReplyAction="*")]
        UnlockAllForCurrentConnectionResponse UnlockAllForCurrentConnection(UnlockAllForCurrentConnectionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCurrentConnection", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForCurrentConnectionResponse> UnlockAllForCurrentConnectionAsync(UnlockAllForCurrentConnectionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForUser", ReplyAction="*")]
        UnlockAllForUserResponse UnlockAllForUser(UnlockAllForUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForUser", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForUserResponse> UnlockAllForUserAsync(UnlockAllForUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBName", ReplyAction="*")]
        UnlockAllForCompanyDBNameResponse UnlockAllForCompanyDBName(UnlockAllForCompanyDBNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBName", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForCompanyDBNameResponse> UnlockAllForCompanyDBNameAsync(UnlockAllForCompanyDBNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndUser", ReplyAction="*")]
        UnlockAllForCompanyDBNameAndUserResponse UnlockAllForCompanyDBNameAndUser(UnlockAllForCompanyDBNameAndUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndUser", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForCompanyDBNameAndUserResponse> UnlockAllForCompanyDBNameAndUserAsync(UnlockAllForCompanyDBNameAndUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndTable", ReplyAction="*")]
        UnlockAllForCompanyDBNameAndTableResponse UnlockAllForCompanyDBNameAndTable(UnlockAllForCompanyDBNameAndTableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndTable", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForCompanyDBNameAndTableResponse> UnlockAllForCompanyDBNameAndTableAsync(UnlockAllForCompanyDBNameAndTableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndTableAndUser", ReplyAction="*")]
        UnlockAllForCompanyDBNameAndTableAndUserResponse UnlockAllForCompanyDBNameAndTableAndUser(UnlockAllForCompanyDBNameAndTableAndUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockAllForCompanyDBNameAndTableAndUser", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockAllForCompanyDBNameAndTableAndUserResponse> UnlockAllForCompanyDBNameAndTableAndUserAsync(UnlockAllForCompanyDBNameAndTableAndUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockCompanyDBNameAndTableAndLock", ReplyAction="*")]
        UnlockCompanyDBNameAndTableAndLockResponse UnlockCompanyDBNameAndTableAndLock(UnlockCompanyDBNameAndTableAndLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/UnlockCompanyDBNameAndTableAndLock", ReplyAction="*")]
        System.Threading.Tasks.Task<UnlockCompanyDBNameAndTableAndLockResponse> UnlockCompanyDBNameAndTableAndLockAsync(UnlockCompanyDBNameAndTableAndLockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/RemoveUnusedLocks", ReplyAction="*")]
        void RemoveUnusedLocks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://microarea.it/LockManager/RemoveUnusedLocks", ReplyAction="*")]
        System.Threading.Tasks.Task RemoveUnusedLocksAsync();
    }
}
