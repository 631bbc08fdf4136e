/*
 * Holds the data items recorded from one device and computes summary statistics over them each
 * time a property is read. Min and Max scan the items in order, seed from the first value and
 * return 0 when there are none. Avg sums every value and rounds the mean to the device type's
 * precision digits.
 */
using System;
using System.ComponentModel;
using DeviceDb;

namespace CYVATRA.Data
{
    public class Measurement
    {
        public Measurement(BindingList<DataItem> _data, DeviceDb.Device _dev)
        {
            data = _data;
            device = _dev;
        }
        public DeviceDb.Device device;
        public BindingList<DataItem> data
        {
            get;
            set;
        }

        public Double Min
        {
            get 
            {
                Double min=0;
                int i=0;
                foreach (DataItem di in data)
                {
                    // i++==0 is true only for the first item, which seeds min without a
                    // comparison. Example: for 3, -2, 5 the seed is 3, then -2 replaces it and 5
                    // does not, so the result is -2.
                    if (i++==0)
                    {
                        min = di.valDouble();
                        continue;
                    }
                    if (min > di.valDouble())
                        min = di.valDouble();
                }
                return min;
            }
            set {}
        }
        public Double Max
        {
            get
            {
                Double max = 0;
                int i = 0;
                foreach (DataItem di in data)
                {
                    if (i++ == 0)
                    {
                        max = di.valDouble();
                        continue;
                    }
                    if (max < di.valDouble())
                        max = di.valDouble();
                }
                return max;
            }
            set { }
        }

        public Double Avg
        {
            get
            {
                Double avg = 0;
                int i = 0;
                foreach (DataItem di in data)
                {
                    avg += di.valDouble();
                    i++;
                }
                // With no items this is 0/0, which gives NaN for doubles; Math.Round returns NaN
                // unchanged.
                avg /= i;
                // Only the mean is rounded; Min and Max return raw values. Example: for 1, 2 and 4
                // the mean is 2.333..., which becomes 2.33 with precision 2.
                return Math.Round(avg, device.type.precision);
            }
            set { }
        }
    }
}
