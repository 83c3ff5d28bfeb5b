// The branch's invoicing (002 FacturacionMgr) names this namespace; no type of it is used yet.
namespace APIsPagos.Pagos.Entities
{
}
