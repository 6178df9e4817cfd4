namespace WBizLogics
{
    /// <summary>
    /// Return codes and actions shared by the logic classes. Each class compares the gateway's
    /// result against its own names, so every success name has one value and every failure
    /// name another.
    /// </summary>
    public class CEnum
    {
        public enum ReturnCodes
        {
            FAILURE = 0,
            FAILED = 0,
            E_UNSUCCESSFUL = 0,
            E_FAILURE = 0,
            RC_ERR_GENERAL = 0,
            SUCCESS = 1,
            E_SUCCESS = 1,
            RC_SUCCESS = 1
        }

        public enum Action
        {
            ADD,
            NEW
        }
    }
}
