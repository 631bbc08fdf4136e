/*
 * Wraps the list of measurements that CsvReport.Make walks in order, writing one block for each.
 */
using System.Collections.Generic;

namespace CYVATRA.Data
{
    public class Session
    {
        public Session(List<Measurement> _meas)
        {
            measurements = _meas;
        }
        public List<Measurement> measurements
        {
            get;
            set;
        }
    }
}
