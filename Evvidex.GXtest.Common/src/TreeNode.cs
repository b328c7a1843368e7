/*
 * A generic tree in which each node holds one item and a list of child nodes. Contains and
 * GetTreeTotalAmount recurse through every descendant, and Equals compares items and then matches
 * children regardless of their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TreeNode<T>
{
	public TreeNode(T item)
	{
		Children = new List<TreeNode<T>>();
		Item = item;
	}

	public List<TreeNode<T>> Children { get; }

	public T Item { get; private set; }

	public void AddChild(TreeNode<T> child)
	{
		Children.Add(child);
	}

	public bool Contains(T item)
	{
		// A null search item or a null item on this node returns false without searching this
		// node's children.
		if (item == null || Item == null)
		{
			return false;
		}
		if (Item.Equals(item))
		{
			return true;
		}

		return Children != null && Children.Any(x => x.Contains(item));
	}

	public int GetTreeTotalAmount()
	{
		// Counts this node itself, so a leaf returns 1 and a root with two leaf children returns
		// 3.
		int amountOfNodes = 1;
		foreach (TreeNode<T> node in Children)
		{
			amountOfNodes += node.GetTreeTotalAmount();
		}

		return amountOfNodes;
	}

	public override bool Equals(object obj)
	{
		try
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			TreeNode<T> node = (TreeNode<T>)obj;
			if (Item != null)
			{
				if (Item.Equals(node.Item) && Children.Count == node.Children.Count)
				{
					// Matched children are removed from this copy, so duplicate children must pair
					// up one-to-one.
					List<TreeNode<T>> nodeChildren = new List<TreeNode<T>>(node.Children);
					foreach (TreeNode<T> child in Children)
					{
						if (!nodeChildren.Exists(x => x.Equals(child)))
						{
							return false;
						}
						nodeChildren.Remove(nodeChildren.Find(x => x.Equals(child)));
					}
					return true;
				}
			}
			else
			{
				// When both items are null, the nodes count as equal without comparing their
				// children.
				if (node.Item == null)
				{
					return true;
				}
			}
		}
		catch
		{
			return false;
		}

		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override string ToString()
	{
		return "Item: " + Item;
	}
}
