/*
 * Holds the id, name, introduction and defense guide of one warning signal in private fields.
 */
namespace RalneLio
{
    public class Warning
    {
        private string id;
        private string name;
        private string introduction;
        private string defenseGuide;
    }
}
