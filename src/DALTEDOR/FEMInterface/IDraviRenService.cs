/*
 * Defines the WCF operations a client calls to drive Daltedor remotely. These cover bringing it to
 * the top or stopping it, Workbench editing with save and resume, popping up forms, and creating,
 * editing, duplicating, solving, clearing and removing entities. Each entity is identified by an
 * AnsysTreeNodeType plus ids. Sub-collection operations reach an entity through its parent id and,
 * one level deeper, a parent-parent id. Most operations return Task<bool>, while a few return
 * void, int, bool or a dictionary.
 */
namespace DALTEDOR.FEMInterface
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using DALTEDOR.Collections.Enums;

    /// <summary>
    /// The name is fixed in the contract, so clients bind to DaltedorServiceInAnsys whatever the
    /// interface is called; renaming it breaks callers.
    /// </summary>
    [ServiceContract(Name = "DaltedorServiceInAnsys")]
    public interface IDraviRenService
    {
        [OperationContract]
        int GetConnectedServicePid();

        [OperationContract]
        bool ToTop();

        [OperationContract]
        bool StopDaltedor();

        [OperationContract]
        void UpdateModel();

        [OperationContract]
        bool EditInWorkbench(AnsysWorkbenchDaltedorTask task);

        [OperationContract]
        bool WorkBenckResum(string dir);

        [OperationContract]
        bool WorkBenckSave(string dir);

        /// <summary>
        /// AsyncPattern false means WCF expects no Begin/End method pair, and the Task&lt;bool&gt;
        /// return lets the operation be awaited and finish later.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> PopUpForm(AnsysPopUpForm formToPopup);

        /// <summary>
        /// A caller that omits treeObjectId sends -1; C# fills the default in at the call site, so
        /// an already compiled caller keeps the old default if this one changes.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> CreateEntity(AnsysTreeNodeType type, int treeObjectId = -1);

        [OperationContract(AsyncPattern = false)]
        Task<bool> EditEntity(AnsysTreeNodeType type, int id, int treeObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> ActivateEntity(AnsysTreeNodeType type, int id, int treeObjectId);
        [OperationContract(AsyncPattern = false)]
        Task<bool> ConvertToCustom(AnsysTreeNodeType type, int id, int treeObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> Synchronize();

        [OperationContract(AsyncPattern = false)]
        Task<bool> SolveEntity(AnsysTreeNodeType type, int id, int treeObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> ClearResultEntity(AnsysTreeNodeType type, int id, int treeObjectId);

        /// <summary>
        /// Returns void, so unlike RemoveSubCollectionEntity the caller learns nothing about
        /// success.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        void RemoveEntity(AnsysTreeNodeType type, int id);

        [OperationContract(AsyncPattern = false)]
        Task<bool> CreateSubCollectionEntity(AnsysTreeNodeType type, int parentId, int treeObjectId = -1);

        /// <summary>
        /// Same as CreateSubCollectionEntity but with a second ancestor id, parentParentId, placed
        /// before treeObjectId.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> CreateSubCollectionEntityWith2ParentId(AnsysTreeNodeType type, int parentId, int parentParentId, int treeObjectId = -1);

        /// <summary>
        /// parentParentId comes last and defaults to -1, so callers can leave it out.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> EditSubCollectionEntity(AnsysTreeNodeType type, int parentId, int id, int treeObjectId, int parentParentId = -1);

        /// <summary>
        /// Returns string keys and values for the type as a whole; GetPropertyValuesForEntity
        /// returns the same kind of dictionary for one id.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Dictionary<string, string> GetPropertyValues(AnsysTreeNodeType type);

        [OperationContract(AsyncPattern = false)]
        Dictionary<string, string> GetPropertyValuesForEntity(AnsysTreeNodeType type, int id);

        [OperationContract(AsyncPattern = false)]
        Task<bool> Duplicate(AnsysTreeNodeType type, int id, int treeObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> OpenDaltedor(string dir);

        [OperationContract(AsyncPattern = false)]
        Task<bool> RemoveSubCollectionEntity(AnsysTreeNodeType type, int parentId, int id, int parentParentId = -1);

        /// <summary>
        /// Takes no entity id, so the service side decides which items are removed.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> RemoveMultipleFromSubCollection(AnsysTreeNodeType type, int parentId, int parentParentId = -1);

        [OperationContract(AsyncPattern = false)]
        Task<bool> DuplicateSubCollectionEntity(AnsysTreeNodeType type, int parentId, int id, int userObjectId);

        /// <summary>
        /// Adds subParentId to parentId to reach one level deeper than
        /// DuplicateSubCollectionEntity.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> DuplicateSubSubCollectionEntity(AnsysTreeNodeType type, int parentId, int subParentId, int id, int userObjectId);

        /// <summary>
        /// Returns void like RemoveEntity, so the caller gets no result back.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        void EditSafetyFactors(AnsysTreeNodeType type, int jobId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> CreateEditMultiple(AnsysTreeNodeType type, int jobId, int ansysTreeNodeId);
        
        [OperationContract(AsyncPattern = false)]
        Task<bool> EditUnitSystem();
        
        [OperationContract(AsyncPattern = false)]
        Task<bool> EditNumberFormat();
        
        [OperationContract(AsyncPattern = false)]
        Task<bool> EditLegendSettings();

        [OperationContract(AsyncPattern = false)]
        Task<bool> PreviewPlot(int id, int jobId, int userObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> AddJobOfJobs(int userObjectId);

        [OperationContract(AsyncPattern = false)]
        Task<bool> PreviewCheckPlot(int id, int standardId, int checkId, int userObjectId);
        
        /// <summary>
        /// One operation serves both directions, chosen by isExport.
        /// </summary>
        [OperationContract(AsyncPattern = false)]
        Task<bool> ExportImportEntity(AnsysTreeNodeType type, bool isExport, int id, int treeObjectId);

    }
}
