/*
 * Four activation types, which take the default values 0 to 3 in order.
 */
namespace Dravotra.Communs.Models.Dto.TableauxDeBord;


public enum ETdbActivationType
{
    ChefService,
    Manager,
    ManagerPlus,
    Manuel
}
