using System;
using System.Globalization;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;

namespace PalmScale.Config
{
    /// <summary>
    /// Puerto serie de la báscula. Un hilo de fondo lee línea por línea (mono nunca lanza
    /// DataReceived) y entrega el número de cada línea, p. ej. "  1520.50 kg" -> 1520.5, en
    /// WeightReceived, que se lanza en ese hilo.
    /// </summary>
    public class SerialPortHandler
    {
        private static readonly Regex Numero = new Regex(@"[-+]?\d+(\.\d+)?");
        private SerialPort _serialPort;
        private Thread _lector;
        private volatile bool _leyendo;

        public event Action<double> WeightReceived;

        public bool IsPortOpen => _serialPort != null && _serialPort.IsOpen;

        public string[] GetAvailablePorts()
        {
            return SerialPort.GetPortNames();
        }

        // Crea o reconfigura el puerto; si había uno abierto lo cierra primero.
        public void ConfigurePort(string portName, int baudRate, int dataBits)
        {
            ClosePort();
            _serialPort = new SerialPort(portName, baudRate, Parity.None, dataBits, StopBits.One)
            {
                NewLine = "\n",   // la báscula termina en "\r\n": el "\r" sobra al leer el número
                ReadTimeout = 250 // para que el hilo revise si debe terminar
            };
        }

        public void OpenPort()
        {
            if (_serialPort == null)
                throw new InvalidOperationException("El puerto serie no está configurado.");
            if (_serialPort.IsOpen) return;

            _serialPort.Open();
            _serialPort.DiscardInBuffer(); // descarta lecturas viejas
            _leyendo = true;
            _lector = new Thread(Leer) { IsBackground = true, Name = "Báscula" };
            _lector.Start(_serialPort);
        }

        public void ClosePort()
        {
            _leyendo = false;
            if (_lector != null && _lector != Thread.CurrentThread) _lector.Join();
            _lector = null;
            if (_serialPort != null && _serialPort.IsOpen) _serialPort.Close();
        }

        private void Leer(object estado)
        {
            SerialPort puerto = (SerialPort)estado;
            while (_leyendo)
            {
                string linea;
                try
                {
                    linea = puerto.ReadLine();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return; // puerto cerrado o desconectado
                }

                // Las líneas sin número se ignoran.
                Match m = Numero.Match(linea);
                if (!m.Success) continue;
                try
                {
                    WeightReceived?.Invoke(double.Parse(m.Value, CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    // Un error del suscriptor no debe detener la lectura.
                }
            }
        }
    }
}
