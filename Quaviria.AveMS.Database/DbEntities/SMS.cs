/*
 * SMS row with only an int Id, which lookups and removals go by.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class SMS
{
    public int Id { get; set; }
}
