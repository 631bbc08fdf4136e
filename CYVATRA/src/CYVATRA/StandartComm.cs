/*
 * A SerialPort subclass with RTS enabled and a 1000 ms write timeout. An IOException while opening
 * shows an error message instead of propagating. StopReading closes the port on a new thread and
 * ignores any exception, so it returns at once and the port may still be open just after it
 * returns.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace CYVATRA
{
    public class StandartComm : SerialPort
    {
        #region Constructor

        public StandartComm()
        {
            this.RtsEnable = true;
            this.WriteTimeout = 1000;
        }

        #endregion

        public virtual void StartReading()
        {
            try
            {
                this.Open();
            }
            catch (System.IO.IOException)
            {
                Error.ShowError("Указанный порт не существует или недоступен.");
            }
        }
        public virtual void StopReading()
        {
            Thread tCloser = new Thread(CloseSerialOnExit);
            tCloser.Start();
        }

        private void CloseSerialOnExit()
        {
            try
            {
                this.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
