using System;
using System.Data;

namespace V.Core
{
	/// <summary>
	/// The vehicle list, read from data/vehicles.xml: the table vehicles, one row per vehicle.
	/// Lengths are in m, the mass in kg; axles (track widths), whlBase (wheelbases) and width are
	/// ';'-separated lists. A missing value reads as 0 or "", which the users take as not defined.
	/// </summary>
	public class DB : DataSet
	{
		private vehiclesDataTable m_vehicles;

		public DB()
		{
			DataSetName = "DB";
			Tables.Add(m_vehicles = new vehiclesDataTable());
		}

		public vehiclesDataTable vehicles
		{
			get { return m_vehicles; }
		}

		public class vehiclesDataTable : DataTable
		{
			public vehiclesDataTable() : base("vehicles")
			{
				foreach (string name in new string[] { "category", "manufacturer", "model", "axles", "whlBase", "width" })
					Columns.Add(name, typeof(string));
				foreach (string name in new string[] { "mass", "numAxles", "cogToFA", "overFront", "overBack", "length", "height" })
					Columns.Add(name, typeof(double));
			}

			// the rows the table creates, also when reading XML, are vehiclesRows
			protected override Type GetRowType()
			{
				return typeof(vehiclesRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new vehiclesRow(builder);
			}
		}

		public class vehiclesRow : DataRow
		{
			internal vehiclesRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string category { get { return Text("category"); } }
			public string manufacturer { get { return Text("manufacturer"); } }
			public string model { get { return Text("model"); } }
			public string axles { get { return Text("axles"); } }
			public string whlBase { get { return Text("whlBase"); } }
			public string width { get { return Text("width"); } }
			public double mass { get { return Number("mass"); } }
			public double numAxles { get { return Number("numAxles"); } }
			public double cogToFA { get { return Number("cogToFA"); } }
			public double overFront { get { return Number("overFront"); } }
			public double overBack { get { return Number("overBack"); } }
			public double length { get { return Number("length"); } }
			public double height { get { return Number("height"); } }

			private string Text(string column)
			{
				return IsNull(column) ? "" : (string)this[column];
			}

			private double Number(string column)
			{
				return IsNull(column) ? 0.0 : (double)this[column];
			}
		}
	}
}
