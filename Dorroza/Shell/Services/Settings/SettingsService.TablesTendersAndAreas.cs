/*
 * Seeds the settings service with fixed sample data: 79 tables, six cash tenders and three areas,
 * each added to the lists _tables, _tenders and _areas. Tables point to areas only by a Guid value
 * typed again in AddTables, so a table's area is found by matching that value against the Area.Id
 * strings in AddAreas. Because only Guids are stored, AddTables and AddAreas do not depend on
 * which runs first. Every Id for tables and tenders comes from GetNextId, one call per item, in
 * the order the items are added.
 */
using System;
using System.Runtime.CompilerServices;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Settings
{
	public partial class SettingsService : ISettingsService
	{

		/// <summary>
		/// Adds tables in the order of their names; Table 01 gets the first GetNextId result and
		/// Table 79 the last. The tables fall into four groups: 01–19 point to the Dining Room
		/// Guid, 20–29 to the Bar Guid, 30–39 to the Patio Guid, and 40–79 have no AreaId set.
		/// </summary>
		private void AddTables()
		{

			// Guid.Parse throws a FormatException on a malformed string, so a typo in any of these
			// literals stops the seeding there. A string that parses but differs from the one in
			// AddAreas leaves the table pointing at no listed area, and nothing reports it.
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 01", Size = 2, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 02", Size = 2, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 03", Size = 2, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 04", Size = 2, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			// Sizes differ only in the dining room: 01–04 seat 2, 05–08 seat 4, 09–10 seat 6 and
			// 11–19 seat 4. Every other table seats 4.
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 05", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 06", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 07", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 08", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 09", Size = 6, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 10", Size = 6, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 11", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 12", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 13", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 14", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 15", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 16", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 17", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 18", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 19", Size = 4, AreaId = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002") });
			// Tables 20–29 carry the same Guid string that AddAreas gives the Bar.
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 20", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 21", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 22", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 23", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 24", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 25", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 26", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 27", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 28", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 29", Size = 4, AreaId = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002") });
			// Tables 30–39 carry the same Guid string that AddAreas gives the Patio.
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 30", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 31", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 32", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 33", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 34", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 35", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 36", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 37", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 38", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 39", Size = 4, AreaId = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002") });
			// From here to Table 79 no AreaId is set, so these 40 tables keep whatever default the
			// Table type gives. They match none of the three Guids used above, so lookups by area
			// will not find them.
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 40", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 41", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 42", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 43", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 44", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 45", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 46", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 47", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 48", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 49", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 50", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 51", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 52", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 53", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 54", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 55", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 56", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 57", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 58", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 59", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 60", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 61", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 62", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 63", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 64", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 65", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 66", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 67", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 68", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 69", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 70", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 71", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 72", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 73", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 74", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 75", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 76", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 77", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 78", Size = 4 });
			_tables.Add(new Table() { Id = GetNextId(), Name = "Table 79", Size = 4 });

		}

		/// <summary>
		/// Adds six tenders, all of type TenderType.Cash. Only the first, Cash, is marked Default
		/// and has no Amount set. The other five are fixed bills whose Name matches their Amount:
		/// $1 with 1, $5 with 5, $10 with 10, $20 with 20 and $100 with 100.
		/// </summary>
		private void AddTenders()
		{

			// These locals only hold the bill values used as Amount below. To change a bill,
			// update both its Name text and the matching local so the two still agree.
			int one = 1;
			int five = 5;
			int ten = 10;
			int twenty = 20;
			int hundred = 100;

			// Cash has no Amount, so any amount logic elsewhere sees the type's default for it. It
			// is the only tender with Default = true.
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "Cash", Type = TenderType.Cash, Default = true });
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "$1", Type = TenderType.Cash, Amount = one });
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "$5", Type = TenderType.Cash, Amount = five });
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "$10", Type = TenderType.Cash, Amount = ten });
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "$20", Type = TenderType.Cash, Amount = twenty });
			_tenders.Add(new Tender() { Id = GetNextId(), Name = "$100", Type = TenderType.Cash, Amount = hundred});

		}

		/// <summary>
		/// Creates the three areas whose Ids the tables refer to. The Dining Room, Bar and Patio
		/// Guid strings must match, character for character, the AreaId strings in AddTables. If
		/// one is changed here but not there, the tables of that area lose their link.
		/// </summary>
		private void AddAreas()
		{

			// Only the Id and Name are stored, so the Name is what identifies the area outside this
			// method.
			Area diningRoom = new Area() { Id = Guid.Parse("eb1d5eea-1f0e-11ed-861d-0242ac120002"), Name = "Dining Room" };
			Area bar = new Area() { Id = Guid.Parse("fceb9c72-1f0e-11ed-861d-0242ac120002"), Name = "Bar" };
			Area patio = new Area() { Id = Guid.Parse("01b744b8-1f0f-11ed-861d-0242ac120002"), Name = "Patio" };

			// Areas are added in the order Dining Room, Bar, Patio. Code that lists _areas in
			// order shows them in that order.
			_areas.Add(diningRoom);
			_areas.Add(bar);
			_areas.Add(patio);

		}


	}
}
