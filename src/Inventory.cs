/*
 * Holds a growable array of name/type items that is changed through ArrayOps. The string overloads
 * match by name, and Add(string) stores the item with type "none".
 */
using System.Collections.Generic;

[System.Serializable]
public class Inventory{
  
  	private Item[] items;
	
	public Inventory(){
	  items = new Item[0];
	}
	
	public void Add(Item item){
		ArrayOps.Add<Item>(ref items, item);
	}

	public void Add(string item){
		Add(new Item(item, "none"));
	}

	public void Remove(Item item){
		ArrayOps.Remove<Item>(ref items, item);
	}

	public void Remove(string name){
		// Every item with the given name is removed, not only the first.
		foreach(Item _item in items){
			if(_item.name == name){
				Remove(_item);
			}
		}
	}

	public bool Contains(Item item){
		return ArrayOps.Contains<Item>(items, item);
	}
	
	public bool Contains(string name){
		foreach(Item _item in items){
		  	if(_item.name == name){
				return true;
			}
		  }
		return false;
  }

  	public bool Contains(string name, string type){
		foreach(Item _item in items){
		    if(_item.name == name && _item.type == type){
				return true;
			}
		  }
		return false;
  }
}

/// <summary>
/// Plain name/type pair; the parameterless constructor fills both fields with placeholder strings.
/// </summary>
public class Item {

    public string name = "item";
    public string type = "type";

  	public Item(){
	    name = "item";
	    type = "type";
	}

    public Item(string itemName, string itemType){
	    name = itemName;
	    type = itemType;
    }

}
