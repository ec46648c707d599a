/*
 * A job action with no data: it reports the Ping type, and each constructor, including the XML
 * one, builds the same empty instance.
 */
using System.Xml.Linq;

// $Id: 7e220699d291aadb2bbe62574e65821d1c546537 $

namespace Renraro.Jobs
{
    public class JobAction_Ping : JobAction_Base
    {
        public override JobActionType ActionType
        {
            get { return JobActionType.Ping; }
        }

        public JobAction_Ping()
        {
        }

        public JobAction_Ping(XElement jobActionXElement)
        {
        }

        public override object Clone()
        {
            JobAction_Ping clone = new JobAction_Ping();
            return clone;
        }
    }
}
