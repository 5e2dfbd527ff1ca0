/*
 * Indexes the records loaded by the base table by CraftID, so they can be fetched singly or
 * filtered by LandmarkID; Load or LoadBundle must run before lookups find anything.
 */
using System.Collections.Generic;
using Velvero.Linq;

namespace Table{
public class CraftInfos_Dictionary : CraftInfos
{
	Dictionary<int,CraftInfos.Record> dic = new Dictionary<int,CraftInfos.Record>();
	public CraftInfos_Dictionary() : base()
	{
	}
	
	public override bool Load(string filename)
	{
		sslProcess.I.Table.dicCraftInfos = this;
		bool IsLoaded = base.Load(filename);
		foreach(CraftInfos.Record rec in dataset)
		{
			// A later record with the same CraftID overwrites an earlier one.
			dic[rec.CraftID] = rec;
		}
		return IsLoaded;
	}
	public override void LoadBundle()
	{
		sslProcess.I.Table.dicCraftInfos = this;
		base.LoadBundle();
		foreach(CraftInfos.Record rec in dataset)
		{
			dic[rec.CraftID] = rec;
		}
	}
	public CraftInfos.Record Get(int craftID)
	{
		// Unknown IDs return null instead of throwing.
		if(dic.ContainsKey(craftID)==false){
			return null;
		}
		if(dic.ContainsKey(craftID)==false) return null;
		return dic[craftID];
	}
	
	public List<CraftInfos.Record> GetAll(int landmarkID)
	{
		List<CraftInfos.Record> list = new List<CraftInfos.Record>();
		// Scans every record, so the list comes back empty when none match.
		foreach(var kv in dic)
		{
			if(kv.Value.LandmarkID == landmarkID)
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}
}
}
