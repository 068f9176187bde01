using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class ActiveSaleConfig
    {
        [JsonProperty("sale_id")]
        public string SaleId;

        [JsonProperty("product_id")]
        public string ProductId;

        public bool Undefined
        {
            get { return string.IsNullOrEmpty(SaleId) || string.IsNullOrEmpty(ProductId); }
        }
    }

    public class HolidaySaleConfig
    {
        [JsonProperty("sale_id")]
        public string Id;

        [JsonProperty("prod_id")]
        public string ProductId;

        [JsonProperty("discount")]
        public int Discount;

        [JsonProperty("duration")]
        public int Duration;

        [JsonProperty("stars")]
        public int Stars;

        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("start")]
        public DateTime StartTime = DateTime.MinValue;

        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("end")]
        public DateTime EndTime = DateTime.MinValue;

        [DefaultValue(true)]
        [JsonProperty("enabled")]
        public bool IsEnabled = true;

        [JsonProperty("loca")]
        public Dictionary<string, string> LocaKeys = new Dictionary<string, string>();
    }

    public class HolidaySalesConfig
    {
        [JsonProperty("sales")]
        public HolidaySaleConfig[] HolidaySales;
    }

    public class HolidaySalesConfigService
    {
        private readonly NLog.Log Log = NLog.Log.Logger<HolidaySalesConfigService>();
        private HolidaySaleConfig[] sales = new HolidaySaleConfig[0];

        public void Init(HolidaySalesConfig config)
        {
            sales = config.HolidaySales.Where(cfg => cfg.IsEnabled).ToArray();
        }

        public OptionalResult<HolidaySaleConfig> GetCurrentSaleByRequirements(
            int totalStars,
            DateTime currentTime,
            IEnumerable<string> previousSales)
        {
            var result = sales
                .Where(config => !previousSales.Contains(config.Id))
                .Where(config => config.IsEnabled)
                .Where(config => totalStars >= config.Stars)
                .Where(config => config.StartTime == DateTime.MinValue
                    || (currentTime >= config.StartTime && currentTime <= config.EndTime))
                .OrderBy(config => config.StartTime)
                .FirstOrDefault();

            return OptionalResult.Create(result);
        }

        public virtual OptionalResult<HolidaySaleConfig> GetSale(string saleId, string productId)
        {
            var result = OptionalResult.Create(sales.FirstOrDefault(e => e.Id == saleId && e.ProductId == productId));
            if (result.HasNothing)
            {
                Log.Warn("Could not find sale with Id '{0}' and product '{1}'", saleId, productId);
            }
            return result;
        }

        public virtual bool HasSaleConfig(string saleId)
        {
            return sales.Any(config => config.Id == saleId);
        }
    }

    public static class SaleConfigExtensions
    {
        public static double GetOriginalPrice(this HolidaySaleConfig config, double discountedPrice)
        {
            return discountedPrice / (1f - config.Discount / 100f);
        }
    }
}
