/*
 * Static error, info and warning entry points, each taking a source object, a function name and a
 * message.
 */
using LitJson;


public class Logger
{
    public static void E(object mod, string fun, string info)
    {
		
    }

    public static void I(object mod, string fun, string info)
    {
        string strLogInfo = mod + ":" + fun + ":" + info;        

    }
	
	public static void W(object mod, string fun, string info)
    {
		
    }
}
