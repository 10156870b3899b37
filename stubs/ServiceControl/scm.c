/*
 * Stands in for the Windows Service Control Manager's advapi32 entries SetServiceStatus and
 * QueryServiceStatus, which a service hosted by mono-service calls (mapped by the dllmap in
 * K2ConfigHandlerAPI.dll.config). It keeps the status the service last reported and gives it back
 * on a query; mono-service hosts one service per process, so the handle is not looked at.
 */
typedef struct
{
    int dwServiceType;
    int dwCurrentState;
    int dwControlsAccepted;
    int dwWin32ExitCode;
    int dwServiceSpecificExitCode;
    int dwCheckPoint;
    int dwWaitHint;
} SERVICE_STATUS;

static SERVICE_STATUS g_Status = { 0, 1, 0, 0, 0, 0, 0 };

int SetServiceStatus(void *handle, SERVICE_STATUS *status)
{
    if (status == 0) return 0;
    g_Status = *status;
    return 1;
}

int QueryServiceStatus(void *handle, SERVICE_STATUS *status)
{
    if (status == 0) return 0;
    *status = g_Status;
    return 1;
}
