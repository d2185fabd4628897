/*
 * Holds ESC/POS printer command sequences as comma-separated decimal strings. The constructor
 * fills in a default for every command. With opt-in JSON, Newtonsoft runs the constructor first
 * and then overwrites only the keys present, so a stored configuration can replace some commands
 * and keep the defaults for the rest.
 */
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class EscPosCommand
    {
        public EscPosCommand()
        {
            // Each value is a list of decimal byte values separated by commas.
            InitCommand = "27,64";
            NormalCommand = "27,33,2,28,33,2";
            DoubleWidthCommand = "27,33,32,28,33,4";
            DoubleHeightCommand = "27,33,16,28,33,8";
            DoubleWidthHeightCommand = "27,33,48,28,33,12";
            CutPageCommand = "29,86,66";
            CashboxCommand = "27,112,0,48,192";
            AlignLeftCommand = "27,97,48";
            AlignCenterCommand = "27,97,49";
            AlignRightCommand = "27,97,50";
            // FeedBackCommand, BarcodeCommand, BarcodeHeightCommand, BarcodeLabelLocation,
            // QrcodeStoreData, QrcodeSize and QrcodeErrorCorrectionLevel contain the letter n, or
            // m and n, in place of numbers. These strings are therefore not purely numeric lists.
            FeedBackCommand = "27,101,n";
            BeepCommand = "27,66";
            BarcodeCommand = "29,107,m,n";
            BarcodeHeightCommand = "29,104,n";
            BarcodeLabelLocation = "29,72,n";
            QrcodeStoreData = "29,40,107,n,0,49,80,48";
            QrcodeSize = "29,40,107,3,0,49,67,n";
            QrcodeErrorCorrectionLevel = "29,40,107,3,0,49,69,n";
            QrcodePrint = "29,40,107,3,0,49,81,48";
        }

        [JsonProperty(PropertyName = "qrcodePrint")]
        public string QrcodePrint { get; set; }

        [JsonProperty(PropertyName = "qrcodeErrorCorrectionLevel")]
        public string QrcodeErrorCorrectionLevel { get; set; }

        [JsonProperty(PropertyName = "qrcodeSize")]
        public string QrcodeSize { get; set; }

        [JsonProperty(PropertyName = "qrcodeStoreData")]
        public string QrcodeStoreData { get; set; }

        [JsonProperty(PropertyName = "barcodeLabelLocation")]
        public string BarcodeLabelLocation { get; set; }

        /// <summary>
        /// The JSON keys are short names that differ from the property names, for example "barcode"
        /// for BarcodeCommand and "back" for FeedBackCommand.
        /// </summary>
        [JsonProperty(PropertyName = "barcode")]
        public string BarcodeCommand { get; set; }

        [JsonProperty(PropertyName = "barcodeHeight")]
        public string BarcodeHeightCommand { get; set; }

        [JsonProperty(PropertyName = "back")]
        public string FeedBackCommand { get; set; }

        [JsonProperty(PropertyName = "left")]
        public string AlignLeftCommand { get; set; }

        [JsonProperty(PropertyName = "center")]
        public string AlignCenterCommand { get; set; }

        [JsonProperty(PropertyName = "right")]
        public string AlignRightCommand { get; set; }

        [JsonProperty(PropertyName = "init")]
        public string InitCommand { get; set; }

        [JsonProperty(PropertyName = "doublew")]
        public string DoubleWidthCommand { get; set; }

        [JsonProperty(PropertyName = "cut")]
        public string CutPageCommand { get; set; }

        [JsonProperty(PropertyName = "doubleh")]
        public string DoubleHeightCommand { get; set; }


        /// <summary>
        /// "normal", "doublew", "doubleh" and "double" each hold two three-byte commands joined in
        /// one string.
        /// </summary>
        [JsonProperty(PropertyName = "normal")]
        public string NormalCommand { get; set; }

        [JsonProperty(PropertyName = "double")]
        public string DoubleWidthHeightCommand { get; set; }

        [JsonProperty(PropertyName = "cashbox")]
        public string CashboxCommand { get; set; }

        /// <summary>
        /// The initializer and the constructor both assign the same value, so the JSON key "beep"
        /// is the only thing that changes it.
        /// </summary>
        [JsonProperty(PropertyName = "beep")]
        public string BeepCommand { get; set; } = "27,66";
    }
}
