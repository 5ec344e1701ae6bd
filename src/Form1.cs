/*
 * Keeps a running distance total for each of twenty car codes, fed by received OutGauge packets.
 * On load, the form starts the listener and reads the saved per-car totals from odometer.odo. Each
 * packet is moved onto the UI thread and turned into a distance increment. That increment is added
 * to the current car's total, the current-car count and the session count, and the labels are
 * refreshed. On closing, every per-car total is written back to the same file, so those fields are
 * the only state kept between runs.
 */
namespace LFS_External_Client {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using LFS_External;
    using LFS_External.OutGauge;
    using LFS_External.Packets;

    public partial class Form1 : Form {

        /// <summary>
        /// Set in Form1_Load. If its constructor throws, this stays null and the closing handler
        /// only saves the totals.
        /// </summary>
        LFS_External.OutGauge.OutGaugeInterface OutGauge;
        // The car currently being driven
        string CurrentCar = "";

        /// <summary>
        /// Running totals, one per car code, kept unscaled. Form1_Load loads them,
        /// OutGauge_Received increases them and Form1_FormClosing writes them. Adding a car means
        /// adding a field, a case in both switches, a write line and a term in the overall sum.
        /// </summary>
        double UF1;
        double XFG;
        double XRG;
        double LX4;
        double LX6;
        double RB4;
        double FXO;
        double XRT;
        double RAC;
        double FZ5;
        double UFR;
        double XFR;
        double FXR;
        double XRR;
        double FZR;
        double MRT;
        double FBM;
        double FOX;
        double FO8;
        double BF1;
        /// <summary>
        /// Reset to zero whenever a packet names a different car than CurrentCar. Neither this nor
        /// DistanceToday is saved, so both start at zero on each launch.
        /// </summary>
        double DistanceCurrentCar;
        double DistanceToday;

        public Form1() {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e) {
            try {
                // The handler is attached before Listen is called, so packets that arrive once
                // listening begins have a handler. If construction or Listen throws, only the
                // message is shown, and the saved totals are still loaded below.
                OutGauge = new OutGaugeInterface(35555);
                OutGauge.OutGauge_Received += new OutGaugeInterface.OutGauge_EventHandler(OutGauge_Received);
                OutGauge.Listen();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }

            try {
                // A missing or unreadable file lands in the catch below. The totals then stay at
                // zero, and the file is written fresh when the form closes.
                StreamReader sr = new StreamReader("odometer.odo");
                string line = null;

                while ((line = sr.ReadLine()) != null) {
                    // A line shorter than a code and its space, such as a blank line, is skipped.
                    if (line.Length < 4)
                        continue;
                    switch (line.Substring(0, 3)) {
                        case "UF1":
                            UF1 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "XFG":
                            XFG = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "XRG":
                            XRG = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "LX4":
                            LX4 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "LX6":
                            LX6 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "RB4":
                            RB4 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FXO":
                            FXO = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "XRT":
                            XRT = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "RAC":
                            RAC = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FZ5":
                            FZ5 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "UFR":
                            UFR = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "XFR":
                            XFR = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FXR":
                            FXR = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "XRR":
                            XRR = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FZR":
                            FZR = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "MRT":
                            MRT = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FBM":
                            FBM = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FOX":
                            FOX = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "FO8":
                            FO8 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                        case "BF1":
                            BF1 = Convert.ToDouble(line.Remove(0, 4).Trim());
                            break;
                    }
                }

                sr.Close();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.StackTrace + " - " + ex.Message);
            }

        }

        /// <summary>
        /// The check in DoInvoke shows this can be raised off the UI thread. In that case the call
        /// is re-sent through Invoke, and this same method runs again on the UI thread, where
        /// DoInvoke returns false and the packet is processed. If Invoke throws, the packet is
        /// dropped without any message.
        /// </summary>
        private void OutGauge_Received(OutGaugePack og) {
            try {
                if (DoInvoke()) {
                    this.Invoke(new dlgOutGauge(OutGauge_Received), og);
                    return;
                }
            }
            catch (Exception) {
                return;
            }

            // The packet's increment is Speed divided by 10, so Speed 30 adds 3 to each total it
            // feeds. A zero or negative speed adds nothing.
            double packetDistance = 0;
            if (og.Speed > 0)
                packetDistance = og.Speed / 10;

            // The reset comes before any distance is added, so a new car's count starts with
            // its own first packet.
            if (og.Car != CurrentCar) {
                // New car
                DistanceCurrentCar = 0;
                CurrentCar = og.Car;
            }

            // Only the matching car's field grows, and label4 shows that field scaled. A code
            // outside these twenty changes no per-car total and leaves label4 as it was. The
            // current-car and session counts below still grow for it.
            switch (og.Car) {
                case "UF1":
                    UF1 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (UF1 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "XFG":
                    XFG += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (XFG * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "XRG":
                    XRG += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (XRG * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "LX4":
                    LX4 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (LX4 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "LX6":
                    LX6 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (LX6 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "RB4":
                    RB4 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (RB4 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FXO":
                    FXO += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FXO * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "XRT":
                    XRT += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (XRT * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "RAC":
                    RAC += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (RAC * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FZ5":
                    FZ5 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FZ5 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "UFR":
                    UFR += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (UFR * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "XFR":
                    XFR += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (XFR * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FXR":
                    FXR += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FXR * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "XRR":
                    XRR += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (XRR * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FZR":
                    FZR += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FZR * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "MRT":
                    MRT += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (MRT * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FBM":
                    FBM += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FBM * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FOX":
                    FOX += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FOX * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "FO8":
                    FO8 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (FO8 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
                case "BF1":
                    BF1 += packetDistance;
                    label4.Text = "Total Distance in Current Car: " + (BF1 * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
                    break;
            }

            DistanceCurrentCar += packetDistance;
            DistanceToday += packetDistance;

            // Each total is multiplied by 0.0006213712, turned into text, padded with zeros to
            // four characters and cut to four. A raw 1000 shows as "0.62" and 20000 as "12.4".
            // Digits past the fourth are dropped, not rounded.
            label1.Text = "Distance in Current Car: " + (DistanceCurrentCar * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
            label2.Text = "Total Distance Today: " + (DistanceToday * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
            // The overall figure is recomputed on every packet as the sum of all twenty per-car
            // fields. Distance counted for a code outside the list never reaches it.
            label3.Text = "Overall Distance: " + ((UF1 + XFG + XRG + LX4 + LX6 + RB4 + FXO +
                                                                    XRT + RAC + FZ5 + UFR + XFR + FXR + XRR +
                                                                    FZR + MRT + FBM + FOX + FO8 + BF1) * 0.0006213712F).ToString().PadRight(4, '0').Substring(0, 4);
        }

        /// <summary>
        /// Saves per-car totals on close, creating odometer.odo on the first run.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
            if (OutGauge != null)
                OutGauge.Close();

            // Creates or overwrites the whole file, keeping the "CODE value" format the loader
            // expects.
            StreamWriter sw = new StreamWriter("odometer.odo");
            // Every code is written on each close, even when its total is zero, so the whole file
            // is replaced and each field reloads next time. A write failure here is not caught and
            // leaves the closing handler.
            sw.WriteLine("UF1 " + UF1);
            sw.WriteLine("XFG " + XFG);
            sw.WriteLine("XRG " + XRG);
            sw.WriteLine("LX4 " + LX4);
            sw.WriteLine("LX6 " + LX6);
            sw.WriteLine("RB4 " + RB4);
            sw.WriteLine("FXO " + FXO);
            sw.WriteLine("XRT " + XRT);
            sw.WriteLine("RAC " + RAC);
            sw.WriteLine("FZ5 " + FZ5);
            sw.WriteLine("UFR " + UFR);
            sw.WriteLine("XFR " + XFR);
            sw.WriteLine("FXR " + FXR);
            sw.WriteLine("XRR " + XRR);
            sw.WriteLine("FZR " + FZR);
            sw.WriteLine("MRT " + MRT);
            sw.WriteLine("FBM " + FBM);
            sw.WriteLine("FOX " + FOX);
            sw.WriteLine("FO8 " + FO8);
            sw.WriteLine("BF1 " + BF1);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Only the first control in Controls is checked, because the loop returns on its first
        /// pass. With the five labels from InitializeComponent, that first control is one of them,
        /// and all were created on the form's thread. With no controls the result is false, and the
        /// packet would be handled on the calling thread.
        /// </summary>
        private bool DoInvoke() {
            foreach (System.Windows.Forms.Control control in this.Controls) {
                if (control.InvokeRequired)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Matches the signature of OutGauge_Received, so Invoke can call it back with the packet
        /// as its single argument.
        /// </summary>
        private delegate void dlgOutGauge(OutGaugePack og);
    }
}
