using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using CYVATRA.Data;

namespace CYVATRA.DeviceUI
{
    /// <summary>
    /// Базовый класс контролов, представляющих вкладки для конкретных устройств.
    /// Различные конкретные контролы наследют фунционал у даного класса.
    /// </summary>
    public class BaseControl : UserControl
    {
        /// <summary>
        /// Rows are languages in the order Russian, Ukrainian, English, German; columns are the
        /// sixteen device kinds, so every DV1..DV4 array must keep exactly sixteen entries in the
        /// same order.
        /// </summary>
        protected internal string[,] DV = new string[4, 16];
        protected string[] DV1 = {
         "Штангенциркуль цифровой", "Индикатор 1МИГЦ(5)", "Микрометр цифровой", "Индикатор 1МИГЦ(4)",
         "Глубиномер цифровой", "Штангенрейсмас цифровой", "Стенкомер цифровой", "Динамометр цифровой",
         "Блок цифровой индикации", "Микрометр беспроводной цифровой", "Скобы рычажные цифровые", "Беспроводной прецизионный штангенциркуль",
          "Беспроводна Штангенскоба", "Беспроводной прецизионный индикатор", "Беспроводной нутромер", "Меритель беспроводной"
         };
        protected string[] DV2 = {
         "Штангенциркуль цифровий", "Індикатор 1МІГЦ (5)", "Микрометр цифровий", "Індикатор 1МІГЦ (4)",
         "Глубиномір цифровий", "Штангенрейсмас цифровий", "Стінкоміром цифровий", "Динамометр цифровий",
         "Блок цифрової індикації","Мікрометр безпровідний цифровий","Скоби важільні цифрові",
          "Прецизійний бездротовий штангенциркуль", "Бездротова штангенскоба",
          "Прецизійний бездротовий індикатор", "Нутромір", "Вимірювач безпроводний"
	    };
        protected string[] DV3 = {
         "Digital calipers", "Indicator  1МИГЦ(5)", "Digital micrometer", "Indicator 1МИГЦ(4)",
         "Digital depth gage", "Digital height gage", "Digital outside caliper gage", "Digital dynamometer",
         "Digital Readout Block","Wireless digital micrometer","Staples lever digital",
          "Wireless precision caliper", "Wireless double caliper",
          "Wireless precision indicator", "Wireless digital bore gauge", "Precision wireless instrument"
	    };

        protected string[] DV4 = {
         "Stangenzirkel digital", "Indicator  1МИГЦ(5)", "Mikrometer digital", "Indicator 1МИГЦ(4)",
         "Tiefenmesser digital", "Höhenreißer digital", "Fühlerlehre digital", "Kraftmesser digital",
         "Digitale Anzeigeeinheit","Wireless digital-Mikrometer","Staples hebel digital",
          "Genaue digital messschiebe","Doppelt messschieber",
          "Wireless digital messuhren","Prazisions-digitalmessdorn","Precision wireless instrument"
         };

        protected string selectedLang;

        protected int valuesHeadersCount;
        protected List<String> valuesHeaders;

        protected DeviceDb.Device device;

        /// <summary>
        /// Класс инцилизирует все составляющие своих объектов
        /// </summary>
        public BaseControl()
        {
            this.InitializeComponent();

            // Copies the four language arrays into DV row by row; an array shorter than sixteen
            // throws IndexOutOfRangeException here during construction.
            for (int j = 0; j < 16; j++)
            {
                DV[0, j] = DV1[j];
                DV[1, j] = DV2[j];
                DV[2, j] = DV3[j];
                DV[3, j] = DV4[j];
            }

        }

        /// <summary>
        /// Фабрика создающая объект желаемого класса. 
        /// Является объединяющим звеном при создании новой вкладки в программе.
        /// </summary>
        /// <param name="dType">Экземпляр класса DeviceType - тип устройства.</param>
        /// <param name="form">Экземпляр класса MainForm - форма на которой будет расположена вкладка.</param>
        /// <returns>Объект класса производного от BaseControl, для размещения на форме MainForm.</returns>
        internal static BaseControl DeviceControlFactory(DeviceDb.DeviceType dType, MainForm form)
        {
            // Runs before any tab is created, so every device control is built after the license
            // check call.
            Preferences.Instance.getLicense();
            // Order matters: the devType codes LeDevice and UsbAdc are checked before metric, so a
            // BLE or USB device with metric 9 still gets its own control rather than BCI.
            if (dType.devType == DeviceDb.DeviceType.LeDevice)
            {
                return new LEControl(dType, form);
            }
            else if (dType.devType == DeviceDb.DeviceType.UsbAdc)
                return new MetalIndicator.UsbAdc(dType, form);
            else if (dType.metric == DeviceDb.DeviceType.BCI)
            {
                return new BCI(dType, form);
            }
            else
                return new DeviceControl(dType.devType, dType.metric, form);
        }

        /// <summary>
        /// Доступ к данным DataGridView 
        /// </summary>
        /// <returns>Экземпляр класса DataGridView</returns>
        public virtual DataGridView ReturnDataGrid()
        {
            return null;
        }

        public virtual Measurement ReturnData()
        {
            return null;
        }

        /// <summary>
        /// Возвращает текущее устройство
        /// </summary>
        public virtual DeviceDb.Device dev
        {
            get { return device; }
            // The setter is empty, so assigning dev has no effect; the value always comes from the
            // device field.
            private set { }
        }

        /// <summary>
        /// Runs the delegate on the UI thread; from another thread it is queued with BeginInvoke
        /// and the caller does not wait for it to finish.
        /// </summary>
        public void ThreadSafeDelegate(MethodInvoker method)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        protected void updatePortNames(ComboBox PortBox)
        {
            PortBox.Items.Clear();
            string[] SerialPorts = SerialPort.GetPortNames();
            foreach (var sP in SerialPorts)
            {
                string sPN = string.Empty;
                // Digits '0'..'9' used to find the last digit in a port name.
                char[] cx = new char[10];

                for (int i = 0; i < 10; i++)
                {
                    cx[i] = char.Parse(i.ToString());
                }
                // Cuts anything after the last digit, e.g. "COM12x" becomes "COM12"; a name with
                // no digit gives LastIndexOfAny -1, so Remove(0) would yield an empty string
                // unless the length check stops it.
                if (sP.Length > (sP.LastIndexOfAny(cx) + 1))
                    sPN = sP.Remove(sP.LastIndexOfAny(cx) + 1);
                else
                    sPN = sP;

                PortBox.Items.Add(sPN);
            }
        }

        protected void dataGridView1_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        public virtual void DisposeControl()
        {
        }

        /// <summary>
        /// A value with the device's digits and the decimal sign chosen in the settings.
        /// </summary>
        protected static string FormatValue(double value, int precision)
        {
            string text = value.ToString("F" + precision, System.Globalization.CultureInfo.InvariantCulture);
            return text.Replace('.', Preferences.Instance.getValueDelimiter());
        }

        protected static string UnitOf(CYVATRA.LE.ParseResult res)
        {
            return res.fInches ? "inch" : "mm";
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "BaseControl";
            this.Size = new System.Drawing.Size(708, 189);
            this.ResumeLayout(false);
        }
    }
}
