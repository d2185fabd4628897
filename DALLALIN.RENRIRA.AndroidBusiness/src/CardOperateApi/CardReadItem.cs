/*
 * Holds the reader settings parsed from the cardreadParameter JSON: the brand, the serial port
 * name and the baud rate.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Concurrent;

namespace DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi
{
        [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class CardReadItem
    {
        /// <summary>
        /// Bound to the "name" key and read as the brand enum that the factory switches on.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public CardReadBrandEnum Name { get; set; }

        /// <summary>
        /// 串口名
        /// </summary>
        [JsonProperty(PropertyName = "port")]
        public string Port { get; set; } = "COM1";

        /// <summary>
        /// The 9600 default applies when the JSON omits "baud".
        /// </summary>
        [JsonProperty(PropertyName = "baud")]
        public int Baud { get; set; } = 9600;
    }
}
