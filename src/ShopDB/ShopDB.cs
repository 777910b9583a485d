/*
 * Row types that copy fields from a parsed dictionary into typed properties through the DATABASE
 * conversion helpers. Each constructor expects a Dictionary<string, object> holding every key it
 * reads; otherwise the cast or the key lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ShopDB
{
	public class USER_ITEM : DATABASE
	{
		public int user_id
		{
			get;
			set;
		}

		public int item_id
		{
			get;
			set;
		}

		public int item_num
		{
			get;
			set;
		}

		public USER_ITEM(object obj)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
			this.user_id = base.toInt(dictionary["user_id"]);
			this.item_id = base.toInt(dictionary["item_id"]);
			this.item_num = base.toInt(dictionary["item_num"]);
		}
	}

	public class DATA_SHOP : DATABASE
	{
		public int payment_id
		{
			get;
			set;
		}

		public int payment_type
		{
			get;
			set;
		}

		public string item_name
		{
			get;
			set;
		}

		public int item_type
		{
			get;
			set;
		}

		public int item_id
		{
			get;
			set;
		}

		public int item_num
		{
			get;
			set;
		}

		public int item_price
		{
			get;
			set;
		}

		public string item_comment
		{
			get;
			set;
		}

		public int otoku_view
		{
			get;
			set;
		}

		public string item_start_time
		{
			get;
			set;
		}

		public string item_end_time
		{
			get;
			set;
		}

		public string category_title
		{
			get;
			set;
		}

		public bool is_bought
		{
			get;
			set;
		}

		public int itemSize
		{
			get;
			set;
		}

		public DATA_SHOP(object obj)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
			this.payment_id = base.toInt(dictionary["payment_id"]);
			this.payment_type = base.toInt(dictionary["payment_type"]);
			this.item_name = base.toString(dictionary["item_name"]);
			this.item_type = base.toInt(dictionary["item_type"]);
			this.item_id = base.toInt(dictionary["item_id"]);
			this.item_num = base.toInt(dictionary["item_num"]);
			this.item_price = base.toInt(dictionary["item_price"]);
			// The pattern matches a literal backslash followed by n, so each such pair in the
			// stored comment becomes a real line break.
			this.item_comment = Regex.Replace(base.toString(dictionary["item_comment"]), "\\\\n", "\n");
			// The key differs from the property name here: otoku_view comes from otoku_icon_view,
			// and itemSize below comes from item_size.
			this.otoku_view = base.toInt(dictionary["otoku_icon_view"]);
			// Start and end times stay as strings; nothing here parses them.
			this.item_start_time = base.toString(dictionary["item_start_time"]);
			this.item_end_time = base.toString(dictionary["item_end_time"]);
			this.category_title = base.toString(dictionary["category_title"]);
			this.is_bought = base.toBool(dictionary["is_bought"]);
			this.itemSize = base.toInt(dictionary["item_size"]);
		}
	}
}
