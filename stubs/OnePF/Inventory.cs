// Stand-in for the OnePF billing plugin's inventory: an empty type.
namespace OnePF
{
	public class Inventory
	{
	}
}
