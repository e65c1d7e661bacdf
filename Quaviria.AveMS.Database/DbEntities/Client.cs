/*
 * Client row holding only an int key, which a caller may set itself.
 */
namespace Quaviria.AveMS.Database.DbEntities;

public class Client
{
    public int Id { get; set; }
}
