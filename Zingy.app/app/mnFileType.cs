namespace Zingy.app
{
    /// <summary>
    /// The kinds of project tree nodes. CompileApp compiles Gate..CRON, so the order matters;
    /// API and apiFunction are the gateway itself.
    /// </summary>
    public enum mnFileType
    {
        PAGE, WORKER, RESOURCE, RESORURCE_FILE, LIB, ORDER, FLOWGRAPL,
        Gate,
        API = Gate,
        apiFunction = Gate,
        endpoint, LOGIC, FLOW, SUBFLOW,
        CRON
    }
}
