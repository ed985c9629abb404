// Stand-in for the third-party TreeDiagramAndTreeList asset.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TreeDiagramAndTreeList
{
    /// <summary>One entry of the tree.</summary>
    public class Data
    {
        public string id, name, status;
        public int statusColorIndex;
        public bool check, expend;
    }

    /// <summary>The entries under one parent; the series id names that parent.</summary>
    public class Series
    {
        public string id;
        public List<Data> dataList = new List<Data>();
    }

    public class TreeData
    {
        public List<Series> series = new List<Series>();
    }

    public class TreeOption
    {
        // Raised with the item's id when the user picks an item.
        public UnityEvent<string> itemSelectEvent = new UnityEvent<string>();
    }

    /// <summary>The shown item of one entry.</summary>
    public class TreeItem : MonoBehaviour
    {
        public Data data;
        public Image background;
        public Text nameText;
    }

    /// <summary>The shown items of one series.</summary>
    public class TreeLayer : MonoBehaviour
    {
        public List<TreeItem> itemList = new List<TreeItem>();
    }

    /// <summary>
    /// The tree widget: the caller fills data and calls Refresh, which rebuilds the shown layers and
    /// items from it.
    /// </summary>
    public class TreeDiagram : MonoBehaviour
    {
        public TreeData data = new TreeData();
        public TreeOption option = new TreeOption();
        public List<TreeLayer> layerList = new List<TreeLayer>();
        public TreeItem currentItem { get; private set; }

        // Rebuilds one layer per series and one item per entry; the current item follows its entry.
        public void Refresh()
        {
            Data current = currentItem != null ? currentItem.data : null;
            foreach (TreeLayer l in layerList)
                if (l != null)
                    Destroy(l.gameObject);
            layerList = new List<TreeLayer>();
            currentItem = null;
            foreach (Series s in data.series)
            {
                GameObject lo = new GameObject("layer " + s.id, typeof(RectTransform));
                lo.transform.SetParent(transform, false);
                TreeLayer layer = lo.AddComponent<TreeLayer>();
                foreach (Data d in s.dataList)
                {
                    GameObject io = new GameObject("item " + d.id, typeof(RectTransform));
                    io.transform.SetParent(lo.transform, false);
                    TreeItem item = io.AddComponent<TreeItem>();
                    item.data = d;
                    item.background = io.AddComponent<Image>();
                    GameObject to = new GameObject("name", typeof(RectTransform));
                    to.transform.SetParent(io.transform, false);
                    item.nameText = to.AddComponent<Text>();
                    item.nameText.text = d.name;
                    layer.itemList.Add(item);
                    if (d == current)
                        currentItem = item;
                }
                layerList.Add(layer);
            }
        }

        public void UnSelectAllItems()
        {
            foreach (Series s in data.series)
                foreach (Data d in s.dataList)
                    d.check = false;
        }

        // Checks the entry with this id and makes its item the current one.
        public void SelectItem(string id)
        {
            foreach (Series s in data.series)
                foreach (Data d in s.dataList)
                    if (d.id == id)
                    {
                        d.check = true;
                        TreeItem item = finditem(d);
                        if (item != null)
                            currentItem = item;
                        return;
                    }
        }

        // Stand-in: the user's click on the item of the entry with this id.
        public void click(string id)
        {
            foreach (TreeLayer l in layerList)
                foreach (TreeItem item in l.itemList)
                    if (item.data.id == id)
                    {
                        currentItem = item;
                        option.itemSelectEvent.Invoke(id);
                        return;
                    }
        }

        TreeItem finditem(Data d)
        {
            foreach (TreeLayer l in layerList)
                foreach (TreeItem item in l.itemList)
                    if (item.data == d)
                        return item;
            return null;
        }
    }
}
