namespace AutoRequestToolEnCode.AutoDoWork.Model
{
    /// <summary>
    /// Successful is the default value (0), so an uninitialised state reads as success.
    /// </summary>
    public enum ExecuteState
    {
        /// <summary>
        /// 成功
        /// </summary>
        Successful,
        /// <summary>
        /// 等待命令
        /// </summary>
        Waitting,
        /// <summary>
        /// 失败
        /// </summary>
        Failure
    }
}
