/*
 * AcReportOption inherits AllRepOpt unchanged, only giving its XML serialization the AllRepOpt
 * root element.
 */
using static DataAccess.ReportEnvironment;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace AccDataAccess
{
    public class ReportOptions
    {
        [XmlRoot("AllRepOpt")]
        public class AcReportOption : AllRepOpt
        {
            
        }
    }
}
