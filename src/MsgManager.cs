/*
 * Maps a message code to its fixed text, and gives back an unknown code unchanged as its own text
 * instead of failing. The tests compare refusal messages against these texts exactly, trailing
 * spaces included.
 */
namespace WMsg
{
    /// <summary>
    /// Message catalogue: the texts of the message codes that the logic classes use.
    /// </summary>
    public class MsgManager
    {
        public static string GetMessage(string sMsgCode)
        {
            switch (sMsgCode)
            {
                case "M_5910": return "Failed to create Part Type. ";
                case "M_3505": return "Please select a Shape.";
                case "M_5536": return "Please enter Conversion Type.";
                case "M_5537": return "Please enter Conversion UOM.";
                case "M_6655": return "Please evaluate the Formula before saving.";
                case "M_5966": return "Failed to generate the Conversion Type ID.";
                case "M_5576": return "No data to save.";
                default: return sMsgCode;
            }
        }
    }
}
