namespace Fenberel.Wrapper.Negocio
{
    public static class Helper
    {
        /// <summary>
        /// State of a holding's relationship with its account, as the POM answer carries it in
        /// state and state_crm: the CRM state codes, 0 active and 1 closed.
        /// </summary>
        public enum ModalityAccountRelationship
        {
            Active = 0,
            Close = 1
        }
    }
}
