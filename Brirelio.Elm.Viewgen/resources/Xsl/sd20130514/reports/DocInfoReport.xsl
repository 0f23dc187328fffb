<?xml version="1.0" encoding="utf-8"?>
<!-- Document info report: what the declaration holds (company, accounting period, contact,
     institutions and persons). It has no messages file: its labels are the m:messages below. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" xmlns:m="urn:viewgen:messages"
                exclude-result-prefixes="sd m">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:param name="brireliologo"/>
  <xsl:variable name="messages" select="document('')/*/m:messages"/>

  <m:messages>
    <m:msg key="title"><m:de>Dokument-Info</m:de><m:fr>Info document</m:fr><m:it>Info documento</m:it></m:msg>
    <m:msg key="file"><m:de>Datei</m:de><m:fr>Fichier</m:fr><m:it>File</m:it></m:msg>
    <m:msg key="year"><m:de>Abrechnungsjahr</m:de><m:fr>Année de décompte</m:fr><m:it>Anno di conteggio</m:it></m:msg>
    <m:msg key="created"><m:de>Erstellt am</m:de><m:fr>Créé le</m:fr><m:it>Creato il</m:it></m:msg>
    <m:msg key="contact"><m:de>Kontaktperson</m:de><m:fr>Personne de contact</m:fr><m:it>Persona di contatto</m:it></m:msg>
    <m:msg key="institutions"><m:de>Institutionen</m:de><m:fr>Institutions</m:fr><m:it>Istituzioni</m:it></m:msg>
    <m:msg key="domain"><m:de>Bereich</m:de><m:fr>Domaine</m:fr><m:it>Settore</m:it></m:msg>
    <m:msg key="id"><m:de>ID</m:de><m:fr>ID</m:fr><m:it>ID</m:it></m:msg>
    <m:msg key="identity"><m:de>Kunde / Versicherer</m:de><m:fr>Client / assureur</m:fr><m:it>Cliente / assicuratore</m:it></m:msg>
    <m:msg key="persons"><m:de>Personen</m:de><m:fr>Personnes</m:fr><m:it>Persone</m:it></m:msg>
    <m:msg key="number"><m:de>Pers.-Nr.</m:de><m:fr>No pers.</m:fr><m:it>N. pers.</m:it></m:msg>
    <m:msg key="name"><m:de>Name, Vorname</m:de><m:fr>Nom, prénom</m:fr><m:it>Cognome, nome</m:it></m:msg>
    <m:msg key="ssn"><m:de>AHV-Nr.</m:de><m:fr>No AVS</m:fr><m:it>N. AVS</m:it></m:msg>
    <m:msg key="birth"><m:de>Geburtsdatum</m:de><m:fr>Date de naissance</m:fr><m:it>Data di nascita</m:it></m:msg>
  </m:messages>

  <xsl:template name="content">
    <xsl:call-template name="header"><xsl:with-param name="logo" select="$brireliologo"/></xsl:call-template>
    <xsl:variable name="general" select="//sd:GeneralSalaryDeclarationDescription"/>
    <xsl:call-template name="line"><xsl:with-param name="key" select="'file'"/><xsl:with-param name="value" select="$filename"/></xsl:call-template>
    <xsl:call-template name="line"><xsl:with-param name="key" select="'year'"/><xsl:with-param name="value" select="$general/sd:AccountingPeriod"/></xsl:call-template>
    <xsl:call-template name="line"><xsl:with-param name="key" select="'created'"/><xsl:with-param name="value" select="$general/sd:CreationDate"/></xsl:call-template>
    <xsl:call-template name="line">
      <xsl:with-param name="key" select="'contact'"/>
      <xsl:with-param name="value" select="concat($general/sd:ContactPerson/sd:Name, ', ', $general/sd:ContactPerson/sd:PhoneNumber)"/>
    </xsl:call-template>

    <fo:block xsl:use-attribute-sets="heading">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'institutions'"/></xsl:call-template>
    </fo:block>
    <fo:table xsl:use-attribute-sets="table">
      <fo:table-column column-width="25%"/>
      <fo:table-column column-width="20%"/>
      <fo:table-column column-width="55%"/>
      <fo:table-header>
        <fo:table-row>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'domain'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'id'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'identity'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-header>
      <fo:table-body>
        <xsl:for-each select="//sd:Institutions/*">
          <fo:table-row>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="local-name()"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="@institutionID"/></xsl:call-template>
            <xsl:call-template name="cell">
              <xsl:with-param name="value" select="normalize-space(concat(sd:CantonID, ' ', sd:InsuranceCompanyName, ' ', sd:CustomerIdentity, sd:AKCCCustomerNumber, sd:FAKCAFCustomerNumber))"/>
            </xsl:call-template>
          </fo:table-row>
        </xsl:for-each>
      </fo:table-body>
    </fo:table>

    <fo:block xsl:use-attribute-sets="heading">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'persons'"/></xsl:call-template>
      <xsl:value-of select="concat(': ', count(//sd:Staff/sd:Person))"/>
    </fo:block>
    <fo:table xsl:use-attribute-sets="table">
      <fo:table-column column-width="15%"/>
      <fo:table-column column-width="40%"/>
      <fo:table-column column-width="25%"/>
      <fo:table-column column-width="20%"/>
      <fo:table-header>
        <fo:table-row>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'number'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'ssn'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'birth'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-header>
      <fo:table-body>
        <xsl:for-each select="//sd:Staff/sd:Person/sd:Particulars">
          <fo:table-row>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:EmployeeNumber"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="concat(sd:Lastname, ', ', sd:Firstname)"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select=".//sd:SV-AS-Number"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:DateOfBirth"/></xsl:call-template>
          </fo:table-row>
        </xsl:for-each>
      </fo:table-body>
    </fo:table>
  </xsl:template>

  <xsl:template name="line">
    <xsl:param name="key"/>
    <xsl:param name="value"/>
    <fo:block>
      <xsl:call-template name="msg"><xsl:with-param name="key" select="$key"/></xsl:call-template>
      <xsl:value-of select="concat(': ', $value)"/>
    </fo:block>
  </xsl:template>
</xsl:stylesheet>
