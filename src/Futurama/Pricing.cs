/*
 * Holds in-game prices and purchasable product definitions, starting from built-in defaults and
 * overwritten from a JSON configuration node through Update. Update replaces a scalar price only
 * when its key is present. The product, post-game and extra-health lists are cleared and rebuilt
 * from their collections on every call. The starter pack and daily bucks configs are long-lived
 * objects updated in place when their nodes exist. Lookups then read this state by product id, by
 * product type or by clamped package index, or as a list of payment descriptions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class Pricing : IUpdateable, IPricing
	{
		private const string KEY_INITIAL_CURRENCY_AMOUNT = "initialAmountCurrencyAndroid";
		private const string KEY_CLIMBER_CONTINUE_PRICE = "climberContinuePrice";
		private const string KEY_POST_GAME_PACKAGES = "postGamePackages";
        private const string KEY_LIVES_REFILL_PRICE = "livesRefillPrice";
        private const string KEY_EXTRA_HEALTH_PACKAGE = "extraHealthPackage";
        private const string KEY_STARTER_PACK = "starterPack";
        private const string KEY_DAILY_BUCKS_PACK = "dailyBucksPack";
        private const string KEY_PRODUCTS = "productsAndroid";

		public int climberContinuePrice { get; private set; }
		public int initialAmountCurrency { get; private set; }
        public IList<Product> products { get; private set; }
        public int livesRefillPrice { get; private set; }
        public StarterPackConfig starterPack { get; private set; }
        public DailyBucksPackConfig dailyBucksPack { get; private set; }

        /// <summary>
        /// Both lists hold PostGamePackage entries and are refilled only by Update; they start
        /// empty, so index lookups need a prior Update that supplied entries.
        /// </summary>
        private IList<PostGamePackage> _extraHealthPackages = new List<PostGamePackage>();
        private IList<PostGamePackage> _postGamePackages = new List<PostGamePackage>();

		/// <summary>
		/// These defaults apply until Update supplies values, and Update reuses them as fallbacks
		/// for missing scalar keys.
		/// </summary>
		public Pricing()
		{
			climberContinuePrice = 10;
			initialAmountCurrency = 50;
            products = new List<Product>();
            livesRefillPrice = 5;
            starterPack = new StarterPackConfig();
            dailyBucksPack = new DailyBucksPackConfig();
		}
        
        /// <summary>
        /// Builds a fresh list on every read, with one ProductInfo per product in the same order,
        /// so changing the returned list does not touch products.
        /// </summary>
        public List<PaymentService.ProductInfo> productInfos
        {
            get
            {
                var list = new List<PaymentService.ProductInfo>();
                for (var i = 0; i < products.Count; i++) 
                {
                    list.Add(new PaymentService.ProductInfo()
                    {
                        id = products[i].productIdentifier,
                        amount = products[i].amountGained,
                        priceUSDollars = products[i].priceUSDollars,
                    });
                }
                return list;
            }
        }


        /// <summary>
        /// Keeps the products whose type equals the argument, in configuration order, and returns
        /// an empty list when none match.
        /// </summary>
        public List<Product> GetProductsOfType(Product.Type type)
        {
            var list = new List<Product>();
            foreach(var product in products) 
            {
                if(product.type != type)
                {
                    continue;
                }
                list.Add(product);
            }
            return list;
        }
        
        /// <summary>
        /// An index past the end is clamped to the last package, so index 5 with 3 packages returns
        /// the one at 2; a negative index is not clamped, and with no packages the clamp yields -1.
        /// </summary>
        public PostGamePackage GetPostGamePackage (int index)
		{
			index = Math.Min(index, _postGamePackages.Count - 1);
			return _postGamePackages [index];
		}

        public PostGamePackage GetExtraHealthPackage (int index)
        {
            index = Math.Min(index, _extraHealthPackages.Count - 1);
            return _extraHealthPackages [index];
        }

		/// <summary>
		/// Linear search that returns the first product whose identifier equals productId, or null
		/// when none matches.
		/// </summary>
		public Product GetCurrencyPackage (string productId)
		{
			Product package = null;
			for (int i = 0; i < products.Count; i++) 
			{
				var p = products [i];
			 	if (p.productIdentifier == productId) {
					package = p;
					break;
				}
			}
			return package;
		}

		/// <summary>
		/// A scalar price keeps its current value when its key is absent, so repeated updates can
		/// patch single fields.
		/// </summary>
		public void Update (JSONNode data)
		{
			climberContinuePrice = data.GetInt(KEY_CLIMBER_CONTINUE_PRICE, climberContinuePrice);
			initialAmountCurrency = data.GetInt(KEY_INITIAL_CURRENCY_AMOUNT, initialAmountCurrency);
			livesRefillPrice = data.GetInt(KEY_LIVES_REFILL_PRICE, livesRefillPrice);

            // These three lists are cleared and rebuilt, so each update fully replaces them.
            UpdateHardCurrencyPackages(data.GetCollection(KEY_PRODUCTS));
            InitPostGamePackages(data.GetCollection(KEY_POST_GAME_PACKAGES));
            InitExtraHealthPackage(data.GetCollection(KEY_EXTRA_HEALTH_PACKAGE));

            var starterPackData = data.GetNode(KEY_STARTER_PACK);
            if (starterPackData != null) {
                starterPack.Update(starterPackData);
            }

			var dailyBucksPackData = data.GetNode(KEY_DAILY_BUCKS_PACK);
            if (dailyBucksPackData != null) {
                dailyBucksPack.Update(dailyBucksPackData);
            }
		}

		private void UpdateHardCurrencyPackages (IList<JSONNode> collection)
		{
			products.Clear ();
			for (int i = 0; i < collection.Count; i++) {
				var node = collection [i];
				var pack = new Product ();
				pack.Update (node);
				products.Add (pack);
			}
		}

		private void InitPostGamePackages (IList<JSONNode> list)
		{
			_postGamePackages.Clear ();
			foreach (var data in list) {
				var package = new PostGamePackage ();
				package.Update (data);
				_postGamePackages.Add (package);
			}
		}

        private void InitExtraHealthPackage (IList<JSONNode> list)
        {
            _extraHealthPackages.Clear ();
            foreach (var data in list) {
                var package = new PostGamePackage ();
                package.Update (data);
                _extraHealthPackages.Add (package);
            }
        }

	}

}
