namespace GP_GOConnector {

    [System.Serializable]
    public enum MultiCompanySeperatorOption {
        None, Department, Location
    }
    
}
