using System;

namespace ServerSettingsDll
{
    //
    //Class:InstanceDetails - the values of one metric of one instance, as MonitoringEC2.processResponse
    //hands them to the chart through its mdetails event
    public class InstanceDetails
    {
        public int Period;
        public string MeasureName;
        public DateTime[] Date;
        public double[] MetricsMax;
        public string InstanceID;
        //1 when the series has too few points for its period
        public int NoChart;
    }
}
