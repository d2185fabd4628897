/*
 * Pairs a ticket's numeric id with its ticket number string.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels
{
    public class BaseTicketVModel
    {
        public long ticketId { get; set; }
        public string ticketNo { get; set; }
    }
}
