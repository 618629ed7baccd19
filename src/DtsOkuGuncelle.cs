using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;

/// <summary>
/// Cyrevik Sekonic Okuma Programı 4.95D Güncelleme
/// </summary>
/// 
namespace EvviRa
{
    public class DtsOkuGuncelle : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblBilgi;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblDoWork;
        private String[] SekOkuPath = new string[4];

        public DtsOkuGuncelle()
        {
            InitializeComponent();
        }

        private void DtsOkuGuncelle_Load(object sender, EventArgs e)
        {
        }

        private void DtsOkuGuncelle_Shown(object sender, EventArgs e)
        {
            this.Refresh();
            System.Threading.Thread.Sleep(1000);
            lblDoWork.Text = "Sekonic Okuma programı aranıyor...";
            this.Refresh();

            String Dizin = "H";
            SekOkuPath[0] = "C:\\Sekonic_SR1800_SR3500_SR6000\\";   SekOkuPath[1] = "D:\\Sekonic_SR1800_SR3500_SR6000\\";
            SekOkuPath[2] = "C:\\Sekonic_SR55\\";                   SekOkuPath[3] = "D:\\Sekonic_SR55\\";

            System.Net.WebClient webClient = new System.Net.WebClient();

            String Desktoppath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

            for (int i = 0; i < SekOkuPath.Length; i++)
            {
                if (System.IO.Directory.Exists(SekOkuPath[i]))
                {
                    Dizin = "E";
                    lblDoWork.Text += "\r\nOkuma programı bulundu... Güncelleniyor. Lütfen bekleyiniz...";
                    try
                    {
                        System.IO.File.Delete("C:\\Windows\\SysWOW64\\SYS4128493.dll");
                        webClient.DownloadFile("http://www.updates.example/download/update/Diger/DtsOku.zip", SekOkuPath[i] + "\\DtsOku.zip");
                        System.IO.File.Delete(SekOkuPath[i] + "DtsOku.exe");
                        System.IO.File.Move(SekOkuPath[i] + "\\DtsOku.zip", SekOkuPath[i] + "\\DtsOku.exe");
                        lblDoWork.Text += "\r\nProgramınız güncellendi...";
                        MessageBox.Show("Sekonic Okuma Programınız güncellendi. Masaüstü kısayolundan çalıştırabilirsiniz.");
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            System.IO.File.Delete(SekOkuPath[i] + "\\DtsOku.zip");
                            webClient.DownloadFile("http://www.updates.example/download/update/Diger/DtsOku.zip", Desktoppath + "\\DtsOku.zip");
                            System.IO.File.Delete(Desktoppath + "\\DtsOku.exe");
                            System.IO.File.Move(Desktoppath + "\\DtsOku.zip", Desktoppath + "\\DtsOku.exe");
                            lblDoWork.Text += "\r\nProgramınız güncellendi...";
                            MessageBox.Show("Sekonic Okuma Programınız bilgisayardaki izinler nedeniyle güncellenemedi! Yeni versiyon masaüstüne indirilmiştir, Sekonic okuma programı içerisine kopyalamanız gerekmektedir." + "\r\n" + ex.Message);
                        }
                        catch (Exception ex2)
                        {
                            MessageBox.Show("Sekonic Okuma Programınız güncellenemedi! " + ex2.Message);
                        }
                    }
                }
            }
            if (Dizin == "H")
            {
                MessageBox.Show("Bilgisayarınızda Sekonic Okuma Programı Varsayılan klasöre kurulmamış! Güncellemeyi manuel yapmanız gerekiyor. Tamam a bastıktan sonra indirme linkiniz otomatik olarak açılacaktır. İndirilen dosyayı sekonic okuma programını kurduğunuz klasörüne kopyalamanız gerekmektedir. ");
                System.Diagnostics.Process.Start("http://www.updates.example/download/DtsOku.zip");
                Application.Exit();
            } else Application.Exit();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtsOkuGuncelle));
            this.lblBilgi = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDoWork = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblBilgi
            // 
            this.lblBilgi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lblBilgi.Location = new System.Drawing.Point(12, 9);
            this.lblBilgi.Name = "lblBilgi";
            this.lblBilgi.Size = new System.Drawing.Size(260, 31);
            this.lblBilgi.TabIndex = 0;
            this.lblBilgi.Text = "Cyrevik Sekonic Optik Okuyucu Güncellemesi 02.01.2019 Çarşamba";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label1.Location = new System.Drawing.Point(12, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(291, 59);
            this.label1.TabIndex = 1;
            this.label1.Text = "Sekonic Optik Okuyucu, Okuma programı güncellenecektir.\r\nGüncelleme bitene kadar i" +
    "şlem yapmayınız.";
            // 
            // lblDoWork
            // 
            this.lblDoWork.Location = new System.Drawing.Point(12, 110);
            this.lblDoWork.Name = "lblDoWork";
            this.lblDoWork.Size = new System.Drawing.Size(288, 138);
            this.lblDoWork.TabIndex = 2;
            this.lblDoWork.Text = "Güncelleme programı hazırlanıyor...";
            // 
            // DtsOkuGuncelle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(315, 261);
            this.Controls.Add(this.lblDoWork);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblBilgi);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DtsOkuGuncelle";
            this.Text = "DtsOku Güncelle 4.95D";
            this.Load += new System.EventHandler(this.DtsOkuGuncelle_Load);
            this.Shown += new System.EventHandler(this.DtsOkuGuncelle_Shown);
            this.ResumeLayout(false);

        }
        #endregion
        
    }
}
