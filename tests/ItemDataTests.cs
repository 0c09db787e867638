/*
 * Checks the item database singleton's store lists: the per-type list leaves out deleted entries
 * such as h114, and type 0 gives one fewer than all objects.
 */
using System.Linq;
using Xunit;

public class ItemDataTests : GameTest
{
	[Fact]
	public void StoreItemsOfATypeLeaveOutDeletedOnesAndTypeZeroGivesAll()
	{
		DBWrapper db = DBWrapper.Instance;
		Assert.Same(db, DBWrapper._instance);

		Assert.Contains(db.getArr_objects(), o => o.objectId == "h114" && o.isDeleted);
		string[] hilts = db.getStoreItemsForType(1).Select(o => o.objectId).ToArray();
		Assert.Equal(new[] { "h100", "h101", "h102", "h104", "h105", "h108", "h110", "h111", "h113" }, hilts);
		Assert.All(db.getStoreItemsForType(3), o => Assert.Equal(3, o.objectType));
		Assert.Equal(db.getArr_objects().Count - 1, db.getStoreItemsForType(0).Count);
	}
}
